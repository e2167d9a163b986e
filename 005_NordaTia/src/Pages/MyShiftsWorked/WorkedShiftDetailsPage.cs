/*
 * Displays the details of one worked shift. It shows either a single list of shift info or an
 * original-versus-adjusted comparison with who made the change and why, plus a feedback row.
 * Initialize creates the controls, BuildLayout places them in a grid, and SetBindings ties them to
 * view-model properties. The model comes from the constructor or from RestoreState, and
 * OnAppearing calls PopulateData so the bound properties get filled. SaveState and RestoreState
 * hand the same WorkedShiftModel out and back for page restore.
 */
using Common.UI.CustomControls;
using Common.UI.Converters;
using NordaTia.ViewModels.MyShiftsWorked;
using Xamarin.Forms;
using System.Windows.Input;
using NordaTia.Views.MyShiftsWorked;
using Common.Infrastructure.Extensions;
using NordaTia.Resources;
using Multilingual = NordaTia.Resources.Multilingual;
using Common.Infrastructure.PageRestore.Interfaces;
using NordaTia.Models.MyShiftsWorked;
using Common.Helpers;

namespace NordaTia.Pages.MyShiftsWorked
{
    public class WorkedShiftDetailsPage : BaseNavigationPage<WorkedShiftDetailsViewModel>, IRestorablePage<WorkedShiftModel>
    {
        /// <summary>
        /// Shared spacing of 12 horizontal and 18 vertical device-scaled units. It is reused as
        /// frame padding, as margin offsets and inside FeedbackView.
        /// </summary>
        public static readonly Thickness FramePadding = new Thickness(12.DeviceValue(), 18.DeviceValue());

        #region Controls

        /// <summary>
        /// These two header labels appear only for the comparison layout, because their visibility
        /// is bound to DualInfoItems.
        /// </summary>
        Label _originalLabel;
        Label _adjustedLabel;
        ShiftInfoView _shiftInfoView;
        DualShiftInfoView _dualShiftInfoView;
        FeedbackView _feedbackView;
        Label _adjustedByLabel;
        Label _reasonLabel;

        #endregion

        /// <summary>
        /// Passes a fourth base argument of true and leaves ViewModel.Model unset, so RestoreState
        /// has to supply the model.
        /// </summary>
        public WorkedShiftDetailsPage() : base(true, false, false, true)
        {
        }

        /// <summary>
        /// The model is set here, before OnAppearing calls PopulateData, so the first population
        /// has data to work from.
        /// </summary>
        public WorkedShiftDetailsPage(WorkedShiftModel shiftModel) : base(true, false, false)
        {
            ViewModel.Model = shiftModel;
        }

        #region Initialization

        protected override void Initialize()
        {
            // The left margin matches the frame padding so the header lines up with the frame
            // content. The bottom margin is half the padding, which is 9 scaled units.
            _originalLabel = new ExtendedLabel
            {
                Text = Multilingual.Labels.Original,
                Margin = new Thickness(FramePadding.Left, 0, 0, FramePadding.Bottom / 2),
                HorizontalOptions = LayoutOptions.Start,
                Style = AppResources.Styles.Labels.Gray11Bold
            };

            _adjustedLabel = new ExtendedLabel
            {
                Text = Multilingual.Labels.Adjusted,
                Margin = new Thickness(0, 0, FramePadding.Right, FramePadding.Bottom / 2),
                HorizontalOptions = LayoutOptions.End,
                Style = AppResources.Styles.Labels.Gray11Bold
            };

            _shiftInfoView = new ShiftInfoView
            {
                Padding = FramePadding,
                Margin = new Thickness(0, 0, 0, FramePadding.Bottom)
            };

            _dualShiftInfoView = new DualShiftInfoView
            {
                Padding = FramePadding,
                Margin = new Thickness(0, 0, 0, FramePadding.Bottom)
            };

            // Word wrapping with centred text lets a long "adjusted by" line or reason flow onto
            // several lines under the comparison.
            _adjustedByLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                MaxRowsCount = 0,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = AppResources.Styles.Labels.Gray12Bold
            };

            _reasonLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                MaxRowsCount = 0,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = AppResources.Styles.Labels.Gray12
            };

            _feedbackView = new FeedbackView
            {
                Padding = new Thickness { Left = 12.DeviceValue(), Right = 12.DeviceValue() },
                HeightRequest = 50.DeviceValue(),
            };

            // Called last, once every field is assigned. BuildLayout and SetBindings read these
            // fields and would hit nulls if they ran before this point.
            base.Initialize();
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The adjusted-by and reason labels are stacked with no spacing as the footer of the
            // comparison view, so they sit under the two columns.
            _dualShiftInfoView.Footer = new StackLayout
            {
                Spacing = 0,
                Children = { _adjustedByLabel, _reasonLabel }
            };
            // main grid
            var mainGrid = new Grid
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                Padding = FramePadding,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Star}
                },
                RowDefinitions =
                {
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Auto}
                }
            };
            // Row 0 holds one header per column. Row 1 holds the info views and row 2 holds the
            // feedback row.
            mainGrid.Children.Add(_originalLabel, 0, 0);
            mainGrid.Children.Add(_adjustedLabel, 1, 0);
            // Children.Add(view, left, right, top, bottom) makes both info views span columns 0–1
            // of row 1, in the same cell. The visibility bindings in SetBindings decide which one
            // is shown.
            mainGrid.Children.Add(_shiftInfoView, 0, 2, 1, 2);
            mainGrid.Children.Add(_dualShiftInfoView, 0, 2, 1, 2);
            mainGrid.Children.Add(_feedbackView, 0, 2, 2, 3);
            Content = mainGrid;
        }

        #endregion

        #region Override methods

        protected override void SetBindings()
        {
            base.SetBindings();

            _shiftInfoView.SetBinding(ShiftInfoView.ItemsSourceProperty, nameof(ViewModel.InfoItems));
            // Visibility is driven by the same InfoItems property as the item source, through
            // NotNullVisibilityConverter.
            _shiftInfoView.SetBinding(IsVisibleProperty, nameof(ViewModel.InfoItems), converter: new NotNullVisibilityConverter());
            _dualShiftInfoView.SetBinding(DualShiftInfoView.ItemsSourceProperty, nameof(ViewModel.DualInfoItems));
            _dualShiftInfoView.SetBinding(IsVisibleProperty, nameof(ViewModel.DualInfoItems), converter: new NotNullVisibilityConverter());
            _originalLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.DualInfoItems), converter: new NotNullVisibilityConverter());
            _adjustedLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.DualInfoItems), converter: new NotNullVisibilityConverter());
            
            // Builds the label text from the localized AdjustedBy label, a colon, a space and the
            // bound value. For an author value A the text reads "<AdjustedBy>: A".
            var adjustedByConverter = new GenericValueConverter<string, string>(author =>  Multilingual.Labels.AdjustedBy + ": " + author);
            _adjustedByLabel.SetBinding(Label.TextProperty, nameof(ViewModel.AdjustedBy), converter: adjustedByConverter);
            // Uses the same pattern for the reason, so a reason R is shown as "<Reason>: R".
            var reasonConverter = new GenericValueConverter<string, string>(reason => Multilingual.Labels.Reason + ": " + reason);
            _reasonLabel.SetBinding(Label.TextProperty, nameof(ViewModel.AdjustmentReason), converter: reasonConverter);

            // The feedback row's visibility, check mark and tap action all come from the view
            // model, through FeedbackView's bindable properties.
            _feedbackView.SetBinding(IsVisibleProperty, nameof(ViewModel.IsFeedbackVisible));
            _feedbackView.SetBinding(FeedbackView.IsCheckedProperty, nameof(ViewModel.IsFeedbackChecked));
            _feedbackView.SetBinding(FeedbackView.CommandProperty, nameof(ViewModel.FeedbackCommand));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first, so returning to the page repopulates
            // the bound properties from the current Model.
            ViewModel.PopulateData();
        }

        #endregion

        /// <summary>
        /// The whole model is the saved state. RestoreState writes it back into the view model,
        /// which suits the parameterless constructor path.
        /// </summary>
        public WorkedShiftModel SaveState()
        {
            return ViewModel.Model;
        }

        public void RestoreState(WorkedShiftModel state)
        {
            ViewModel.Model = state;
        }

        /// <summary>
        /// A white rounded frame holding a caption, a check image and an arrow. Its two bindable
        /// properties are copied into the child controls in OnPropertyChanged rather than being
        /// bound to them.
        /// </summary>
        class FeedbackView: ExtendedFrame
        {
            public static readonly BindableProperty CommandProperty =
                BindingHelper.Create<FeedbackView, ICommand>(nameof(Command), null);
            public static readonly BindableProperty IsCheckedProperty =
                BindingHelper.Create<FeedbackView, bool>(nameof(IsChecked), false);

            readonly Label _label;
            readonly Image _checkImage;
            readonly Image _arrowImage;
            readonly TapGestureRecognizer _tapGestureRecognizer;

            public FeedbackView()
            {
                _label = new ExtendedLabel
                {
                    VerticalOptions = LayoutOptions.Center,
                    Text = Multilingual.Labels.Feedback,
                    Style = AppResources.Styles.Labels.Black15Light
                };
                // Starts hidden. It is shown only when IsChecked becomes true.
                _checkImage = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 20.DeviceValue(),
                    Source = ImageSource.FromFile("success"),
                    IsVisible = false
                };
                _arrowImage = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 4.DeviceValue(),
                    Source = ImageSource.FromFile("forward_arrow")
                };
                // One recognizer is created and attached for the lifetime of the view, and only
                // its Command is swapped later.
                _tapGestureRecognizer = new TapGestureRecognizer();
                BackgroundColor = Color.White;
                Padding = FramePadding;
                CornerRadius = AppResources.Constants.FrameCornerRadius;
                GestureRecognizers.Add(_tapGestureRecognizer);
                // Starts hidden until the page's IsFeedbackVisible binding sets it.
                IsVisible = false;
                // The caption takes the remaining width in the star column, while the check and
                // arrow auto-size on the right, 10 scaled units apart.
                Content = new Grid
                {
                    ColumnSpacing = 10.DeviceValue(),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = GridLength.Star},
                        new ColumnDefinition {Width = GridLength.Auto},
                        new ColumnDefinition {Width = GridLength.Auto}
                    },
                    Children =
                    {
                        {_label, 0, 0},
                        {_checkImage, 1, 0},
                        {_arrowImage, 2, 0}
                    }
                };
            }

            public ICommand Command
            {
                get => (ICommand) GetValue(CommandProperty);
                set => SetValue(CommandProperty, value);
            }
            public bool IsChecked
            {
                get => (bool)GetValue(IsCheckedProperty);
                set => SetValue(IsCheckedProperty, value);
            }

            protected override void OnPropertyChanged(string propertyName = null)
            {
                base.OnPropertyChanged(propertyName);
                // Forwards a new Command to the tap recognizer, so tapping anywhere on the frame
                // runs the bound FeedbackCommand.
                if (propertyName == CommandProperty.PropertyName)
                    _tapGestureRecognizer.Command = Command;
                // Mirrors IsChecked onto the check image. Any other property change gets only the
                // base behaviour.
                if (propertyName == IsCheckedProperty.PropertyName)
                    _checkImage.IsVisible = IsChecked;
            }
        }
    }
}
