/*
 * Shows a tappable profile row whose label displays the view model's text next to a forward arrow,
 * and runs the view model's change-option command when the row is tapped. Initialize creates the
 * grid, label, arrow and tap recognizer, and BuildLayout places the label and arrow in the grid's
 * last two columns. The bindings attached in AddBindings are detached in RemoveBindings in reverse
 * order.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Resources;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using AppStyles = NordaTia.Resources.AppResources.Styles.MyProfile;
using AppConstants = NordaTia.Resources.AppResources.Constants;
using AppColors = NordaTia.Resources.AppResources.Colors.AppColors;

namespace NordaTia.Views.MyProfile
{
    /// <summary>
    ///  represents page's row view for select value
    /// </summary>
    public class RowOptionView : LabeledLayout<RowOptionViewModel>
    {
        protected Image ArrowImage;
        protected ExtendedLabel TextLabel;
        protected Grid ContentGrid;
        /// <summary>
        /// A single recognizer is attached to the whole grid, so a tap anywhere in the row, label
        /// or arrow, runs the bound command.
        /// </summary>
        private TapGestureRecognizer _recognizer;

        public override void Initialize()
        {
            base.Initialize();
            _recognizer = new TapGestureRecognizer();

            // This class defines two columns: a star column for the text and a fixed-width column
            // for the arrow.
            ContentGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(30.OnDevice(45), GridUnitType.Absolute)}
                },
                GestureRecognizers = {_recognizer}
            };

            TextLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                AutomationId = $"{GetType().Name}_TextLabel",
                LineBreakMode = LineBreakMode.TailTruncation
            };

            ArrowImage = new Image
            {
                Source = ImageSource.FromFile("forward_arrow"),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = AppConstants.ArrowImageSize,
                AutomationId = $"{GetType().Name}_ArrowImage"
            };

            // The grid becomes the row's content area. The label and arrow are only added to it
            // later, in BuildLayout.
            ContentView = ContentGrid;
        }

        public override void BuildLayout()
        {
            base.BuildLayout();
            // With this class's two columns, the test is false: the label is left-aligned and gets
            // the standard left padding. A subclass that adds a column to ContentGrid before this
            // point gets a right-aligned label with no left margin.
            TextLabel.HorizontalOptions = ContentGrid.ColumnDefinitions.Count > 2 ? LayoutOptions.End : LayoutOptions.Start;
            TextLabel.HorizontalTextAlignment = ContentGrid.ColumnDefinitions.Count > 2 ? TextAlignment.End : TextAlignment.Start;
            TextLabel.Margin = new Thickness { Left = ContentGrid.ColumnDefinitions.Count > 2 ? 0 : Common.Resources.AppResources.Constants.HorizontalPadding };
            // Placement counts from the right: with two columns the label lands in column 0 and
            // the arrow in column 1; with three, they land in columns 1 and 2.
            ContentGrid.Children.Add(TextLabel, ContentGrid.ColumnDefinitions.Count - 2, 0);
            ContentGrid.Children.Add(ArrowImage, ContentGrid.ColumnDefinitions.Count - 1, 0);
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            TextLabel.SetStyle(AppStyles.ValueEntry);
        }

        public override void AddBindings()
        {
            base.AddBindings();
            TextLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Text));
            // Binding IsEnabled on the grid disables the row's tap as well, not only its
            // appearance.
            ContentGrid.SetBinding(IsEnabledProperty, nameof(ViewModel.IsEnabled));
            _recognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.ChangeOptionCommand));
        }

        public override void RemoveBindings()
        {
            _recognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            ContentGrid.RemoveBinding(IsEnabledProperty);
            TextLabel.RemoveBinding(Label.TextProperty);
            base.RemoveBindings();
        }
    }
}
