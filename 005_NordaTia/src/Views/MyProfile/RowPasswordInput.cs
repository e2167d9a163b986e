/*
 * Shows a labeled password row: a masked entry with an eye icon that toggles visibility, and red
 * separators plus a tinted background while the view model's IsHighlight is true. Initialize
 * builds the controls, BuildLayout stacks them in a three-row grid, and AddBindings connects the
 * entry and the highlight flag to the view model. OnPropertyChanged reacts to IsHighlight, and
 * losing focus asks the view model to validate.
 */
using System.Runtime.CompilerServices;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using AppColors = NordaTia.Resources.AppResources.Colors.AppColors;
using AppStyles = NordaTia.Resources.AppResources.Styles.MyProfile;

namespace NordaTia.Views.MyProfile
{
    using SeparatorView = Common.UI.CustomControls.SeparatorView;

    public class RowPasswordInput : LabeledLayout<RowPasswordInputModel>
    {
        private readonly int ImageSize = 25.OnDevice(37);
        
        /// <summary>
        /// Defaults to false, so separators stay hidden and the background stays transparent until
        /// the binding supplies true.
        /// </summary>
        protected static readonly BindableProperty IsHighlightProperty = BindingHelper.Create<RowPasswordInput, bool>(nameof(IsHighlight), false);
        
        private SeparatorView _topSeparator;
        private SeparatorView _bottomSeparator;
        private Image _eyeImage;
        private TapGestureRecognizer _tapRecognizer;
        private Grid _contentGrid;
        public ExtendedEntry InputEntry { get; }
        
        protected bool IsHighlight
        {
            get => (bool) GetValue(IsHighlightProperty);
            set => SetValue(IsHighlightProperty, value);
        }

        /// <summary>
        /// The entry is created in the constructor because InputEntry is get-only and Initialize
        /// references it. It starts masked, which matches the closed-eye icon set below.
        /// </summary>
        public RowPasswordInput()
        {
            InputEntry = new ExtendedEntry
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPassword = true,
                HasBorder = false
            };
        }

        public override void Initialize()
        {
            base.Initialize();

            // A tap anywhere on the row runs Focus, so the user need not hit the entry itself.
            GestureRecognizers.Add(
                new TapGestureRecognizer { Command = new ThreadSafeCommand(Focus, 300) });

            // Each tap on the eye flips masking and swaps the icon: closed eye while masked, open
            // eye while readable. It reads _eyeImage, which is assigned just below, before any tap
            // can run.
            _tapRecognizer = new TapGestureRecognizer
            {
                Command = new ThreadSafeCommand(() =>
                {
                    InputEntry.IsPassword = !InputEntry.IsPassword;

                    _eyeImage.Source = ImageSource.FromFile(InputEntry.IsPassword
                        ? "closed_eye"
                        : "open_eye");
                }, 300)
            };
            _eyeImage = new Image
            {
                WidthRequest = ImageSize,
                HeightRequest = ImageSize,
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("closed_eye"),
                GestureRecognizers = { _tapRecognizer }
            };

            // Both separators start hidden and are shown only by the IsHighlight branch in
            // OnPropertyChanged.
            _topSeparator = new SeparatorView(Color.Red){ IsVisible = false };
            _bottomSeparator = new SeparatorView(Color.Red){ IsVisible = false };

            // The grid is shifted up by TopPadding and the entry down by the same amount. The
            // entry keeps its position, while the grid's highlight background and top separator
            // extend into the padding band.
            InputEntry.Margin = new Thickness() { Top = TopPadding };
            _contentGrid = new Grid
            {
                Margin = new Thickness { Top = -TopPadding },
                Padding = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = GridLength.Auto}
                },
                RowSpacing = 0
            };
            ContentView = _contentGrid;
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            var inputLayout = new StackLayout
            {
                Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                Children = { InputEntry, _eyeImage },
                Orientation = StackOrientation.Horizontal
            };

            // The auto rows hold the separators and the star row holds the entry and eye, so
            // hidden separators take no height.
            _contentGrid.Children.Add(_topSeparator, 0, 0);
            _contentGrid.Children.Add(inputLayout, 0, 1);
            _contentGrid.Children.Add(_bottomSeparator, 0, 2);
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();
            InputEntry.SetStyle(AppStyles.ValueEntry);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            InputEntry.SetBinding(Entry.TextProperty, nameof(ViewModel.Text));
            InputEntry.SetBinding(Entry.PlaceholderProperty, nameof(ViewModel.Placeholder));
            InputEntry.SetBinding(InputView.MaxLengthProperty, nameof(ViewModel.MaxLength));
            InputEntry.SetBinding(IsEnabledProperty, nameof(ViewModel.IsEnabled));
            // A plain event handler is not released with the bindings, so RemoveBindings
            // unsubscribes it to keep attach and detach balanced.
            InputEntry.Unfocused += EntryUnfocusedHandler;

            this.SetBinding(IsHighlightProperty, nameof(ViewModel.IsHighlight));
        }

        public override void RemoveBindings()
        {
            RemoveBinding(IsHighlightProperty);
            InputEntry.Unfocused -= EntryUnfocusedHandler;
            InputEntry.RemoveBinding(IsEnabledProperty);
            InputEntry.RemoveBinding(InputView.MaxLengthProperty);
            InputEntry.RemoveBinding(Entry.PlaceholderProperty);
            InputEntry.RemoveBinding(Entry.TextProperty);

            base.RemoveBindings();
        }
        
        /// <summary>
        /// Moves the cursor to the end of the existing text. Null text gives position 0, the same
        /// as empty text.
        /// </summary>
        public void Focus()
        {
            InputEntry.Focus();
            InputEntry.CursorPosition = InputEntry.Text?.Length ?? 0;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only changes to IsHighlight update the separators and background. Highlighting uses
            // the app red at 20% alpha behind the row.
            if (propertyName == IsHighlightProperty.PropertyName)
            {
                _topSeparator.IsVisible = IsHighlight;
                _bottomSeparator.IsVisible = IsHighlight;
                _contentGrid.BackgroundColor = IsHighlight
                    ? AppColors.Red.MultiplyAlpha(0.2)
                    : Color.Transparent;
            }
        }
        
        private void EntryUnfocusedHandler(object s, FocusEventArgs e)
        {
            // Validation runs each time the entry loses focus.
            ViewModel.Validate(true);
        }
    }
}
