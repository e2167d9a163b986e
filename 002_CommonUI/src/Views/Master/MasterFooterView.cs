/*
 * Builds the logout footer of the master menu: a style-bound button inside a padded container that
 * takes the taps. The button is input-transparent, so a tap falls through to the container's
 * gesture recognizer, whose command is bound to the view model's logout command. Initialize must
 * create the button before BuildLayout places it. RemoveBindings undoes AddBindings in reverse
 * order, clearing its own binding before the base class runs.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.Resources.Multilingual;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.Master;
using Xamarin.Forms;
using static Common.Resources.AppResources;

namespace Common.UI.Views.Master
{
    public class MasterFooterView : BaseView
    {
        /// <summary>
        /// One of 10 or 20, chosen by DeviceExtensions.OnDevice; used as the top and bottom padding
        /// of the tappable area.
        /// </summary>
        private readonly int _logoutVerticalPadding = DeviceExtensions.OnDevice(10, 20);
        private readonly TapGestureRecognizer _logoutTapGestureRecognizer = new TapGestureRecognizer();

        private ExtendedButton _logoutButton;

        public override void Initialize()
        {
            // InputTransparent keeps the button from consuming touches, so the surrounding
            // container's recognizer handles the tap.
            _logoutButton = new ExtendedButton()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ImageInsets = new Thickness { Left = -15 },
                InputTransparent = true,
                Text = CommonLabels.Logout
            };
        }

        public override void BuildLayout()
        {
            Content = new ContentView
            {
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(AppResources.Constants.HorizontalPadding, _logoutVerticalPadding),
                GestureRecognizers =
                {
                    _logoutTapGestureRecognizer
                },
                Content = _logoutButton
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();
            _logoutButton.SetStyle(AppResources.Styles.LogoutButtonStyle);
        }

        public override void AddBindings()
        {
            base.AddBindings();
            // nameof only supplies the name "LogOutCommand"; the path is resolved at runtime
            // against whatever binding context reaches the recognizer.
            _logoutTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MasterPageViewModel.LogOutCommand));
        }

        public override void RemoveBindings()
        {
            _logoutTapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            base.RemoveBindings();
        }
    }
}
