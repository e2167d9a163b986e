/*
 * Displays one release-notes entry: an optional warning box, a title, a description and an image,
 * stacked vertically. The constructor runs creation, layout, styling and bindings in that order,
 * since each step uses controls made by the earlier ones. Every value comes from bindings to
 * ReleaseNotesItemViewModel. The warning box appears only when IsWarningVisible is true.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Xamarin.Forms;
using static Common.Resources.AppResources;

namespace Common.UI.Views.ReleaseNotes
{
    public class ReleaseNotesItemView : ContentView
    {
        private ExtendedLabel _titleLabel;
        private ExtendedLabel _descriptionLabel;
        private ExtendedLabel _warningLabel;

        private Image _image;
        private StackLayout _rootLayout;
        private Grid _imageGrid;

        private Frame _warningFrame;

        /// <summary>
        /// Each step depends on the one before it. BuildLayout and ApplyStyles use controls created
        /// in Initialize, so the order must stay.
        /// </summary>
        public ReleaseNotesItemView()
        {
            Initialize();
            BuildLayout();
            ApplyStyles();
            AddBindings();
        }

        protected void Initialize()
        {
            _warningLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center
            };

            _titleLabel = new ExtendedLabel();

            // Limits the description to 10 rows.
            _descriptionLabel = new ExtendedLabel()
            {
                MaxRowsCount = 10
            };

            _image = new Image()
            {
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            // A single star cell that fills and expands vertically, so the image gets the space
            // left below the text. The top padding is 10 or 20, chosen by
            // DeviceExtensions.OnDevice.
            _imageGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },

                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },

                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness { Top = DeviceExtensions.OnDevice(10, 20)}
            };

            // The background keeps the main color's hue and saturation with luminosity set to 0.5.
            // Hidden until the IsWarningVisible binding shows it.
            _warningFrame = new Frame
            {
                Padding = 10,
                Margin = new Thickness()
                {
                    Bottom = 20
                },
                CornerRadius = 10,
                BackgroundColor = AppResources.Colors.AppMainColor.WithLuminosity(0.5),
                Content = _warningLabel,
                IsVisible = false
            };

            // Children are listed top to bottom: warning, title, description, image area.
            _rootLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 10),
                Spacing = 10,
                Children =
                {
                    _warningFrame,
                    _titleLabel,
                    _descriptionLabel,
                    _imageGrid
                }
            };
        }

        protected void BuildLayout()
        {
            // Initialize must have created both the grid and the image before this runs.
            _imageGrid.Children.Add(_image, 0, 0);
            Content = _rootLayout;
        }

        protected void ApplyStyles()
        {
            _warningLabel.SetStyle(AppResources.Styles.ReleaseNotesWarning);
            _titleLabel.SetStyle(AppResources.Styles.ReleaseNotesTitle);
            _descriptionLabel.SetStyle(AppResources.Styles.ReleaseNotesDescription);
        }

        protected void AddBindings()
        {
            _warningLabel.SetBinding(Label.TextProperty, nameof(ViewModels.ReleaseNotes.ReleaseNotesItemViewModel.Warning));
            _warningFrame.SetBinding(IsVisibleProperty, nameof(ViewModels.ReleaseNotes.ReleaseNotesItemViewModel.IsWarningVisible));

            _titleLabel.SetBinding(Label.TextProperty, nameof(ViewModels.ReleaseNotes.ReleaseNotesItemViewModel.Title));

            _descriptionLabel.SetBinding(Label.TextProperty, nameof(ViewModels.ReleaseNotes.ReleaseNotesItemViewModel.Description));

            _image.SetBinding(Image.SourceProperty, nameof(ViewModels.ReleaseNotes.ReleaseNotesItemViewModel.Image));
        }
    }
}
