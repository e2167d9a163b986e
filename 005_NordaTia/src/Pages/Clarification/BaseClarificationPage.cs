/*
 * Builds a full-screen information page whose logo or title, message, image and button all come
 * from a BaseClarificationViewModel subclass. Initialize creates the five controls, BuildLayout
 * places them in a four-row grid inside the root relative layout, and SetBindings binds their
 * text, image, visibility and command to the view model. Both of the later steps use the controls
 * that Initialize creates, so Initialize must run first. Subclasses only choose the view model
 * type and whether a navigation bar is shown. Without a navigation bar the back press is
 * swallowed, and the grid is moved down to clear the status and bar area.
 */
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.ViewModels.Clarification;
using Xamarin.Forms;
using static Common.Resources.AppResources.Constants;
using static NordaTia.Resources.AppResources.Constants;
using static NordaTia.Resources.AppResources.Styles.Labels;

namespace NordaTia.Pages.Clarification
{
    public abstract class BaseClarificationPage<TViewModel> : BaseNavigationPage<TViewModel> where TViewModel : BaseClarificationViewModel, new()
    {
        #region Fields

        /// <summary>
        /// Scaled through DeviceValue. A static field of a generic class exists once for each
        /// closed page type.
        /// </summary>
        private static readonly int ImageHorizontalPadding = 60.DeviceValue();

        private static readonly int VerticalPadding = 20.DeviceValue();

        private Image _logoImage;
        private ExtendedLabel _titleLabel;
        private ExtendedLabel _messageLabel;
        private Image _image;
        private ExtendedButton _button;

        #endregion

        #region Properties

        /// <summary>
        /// True when the base created a navigation bar. It controls both back handling and the
        /// grid's top margin.
        /// </summary>
        private bool HasNavigationBar => NavigationBar != null;

        #endregion Properties

        #region Constructor

        protected BaseClarificationPage(bool hasNavigationBar = false, bool hasLoadingIndicator = false) : base(hasNavigationBar, hasLoadingIndicator, false, true, true)
        {

        }
        #endregion Constructor

        #region Methods

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so a page without a navigation bar
            // cannot be left this way. With a bar, the base decides.
            return !HasNavigationBar || base.OnBackButtonPressed();
        }
        #endregion

        #region BaseView

        protected override void Initialize()
        {
            base.Initialize();

            _logoImage = new Image
            {
                Margin = new Thickness(ImageHorizontalPadding, 0) { Bottom = VerticalPadding },
                Source = ImageSourceHelper.GetImageSource("logo_icon", "")
            };

            _titleLabel = new ExtendedLabel
            {
                Margin = new Thickness(HorizontalPadding, 0),
                MaxRowsCount = int.MaxValue,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = White24
            };

            _messageLabel = new ExtendedLabel
            {
                Margin = new Thickness(HorizontalPadding, 0),
                MaxRowsCount = int.MaxValue,
                Style = White17
            };

            _image = new Image
            {
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(ImageHorizontalPadding, 0) { Top = VerticalPadding, Bottom = DeviceExtensions.OnPlatform(-1, 0, 0) }
            };

            _button = new ExtendedButton
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = NordaTia.Resources.AppResources.Styles.Buttons.Button
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Row 0 has a fixed height of 90 device units. Rows 1 and 3 size to the message and
            // the button. The star row 2 takes the remaining height, and the image sits at its
            // bottom through VerticalOptions.End. The top margin is zero when there is a
            // navigation bar, and status bar padding plus bar height when there is not.
            RootRelativeLayout.Children.Add(
                new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 90.DeviceValue() },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    Children =
                        {
                            {_logoImage,0,0},
                            {_titleLabel,0,0},
                            {_messageLabel,0,1},
                            {_image,0,2},
                            {_button,0,3}
                        },
                    Margin = new Thickness
                    {
                        Top = HasNavigationBar ? 0 : StatusBarPadding + NavigationBarHeight,
                        Bottom = 55.DeviceValue() + SafeArea.Bottom
                    }
                },
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _titleLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Title));
            // Title drives the visibility of both the title label and the logo through opposite
            // converters. This is how the two can share grid cell 0,0.
            _titleLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.Title), converter: new NotNullVisibilityConverter());
            _logoImage.SetBinding(IsVisibleProperty, nameof(ViewModel.Title), converter: new NullVisibilityConverter());
            _messageLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Message));
            _image.SetBinding(Image.SourceProperty, nameof(ViewModel.ImageSource));
            _button.SetBinding(Button.TextProperty, nameof(ViewModel.ButtonText));
            _button.SetBinding(Button.CommandProperty, nameof(ViewModel.ButtonCommand));
        }

        #endregion BaseView
    }
}
