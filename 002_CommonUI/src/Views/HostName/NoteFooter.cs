/*
 * Shows a centered two-part note at the bottom of the host-name page. The controls are built in
 * the usual order: Initialize, BuildLayout, then ApplyStyles. The two parts are separate labels so
 * the layout can stack them or set them side by side.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.Resources.Multilingual;
using Common.UI.CustomControls;
using Common.UI.Extensions;

namespace Common.UI.Views.HostName
{
    /// <summary>
    /// Footer of the host-name page: a note telling the user where to get the server address.
    /// </summary>
    public class NoteFooter : BaseView
    {
        private ExtendedLabel _noteBeginLabel;
        private ExtendedLabel _noteEndLabel;

        /// <summary>
        /// OnDevice(10, 10) gives 10 on both device kinds.
        /// </summary>
        private readonly int _verticalPadding = DeviceExtensions.OnDevice(10, 10);
        /// <summary>
        /// Fixed height per device kind, whatever the length of the note text.
        /// </summary>
        private readonly int _height = DeviceExtensions.OnDevice(40, 70);

        public override void Initialize()
        {
            base.Initialize();
            _noteBeginLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Text = CommonLabels.HostNameFooterNoteBeginPart
            };

            _noteEndLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Text = CommonLabels.HostNameFooterNoteEndPart
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // Phones put the two parts of the note on two lines, tablets on one.
            Content = new Xamarin.Forms.StackLayout
            {
                Orientation = DeviceExtensions.OnDevice(Xamarin.Forms.StackOrientation.Vertical, Xamarin.Forms.StackOrientation.Horizontal),
                HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.End,
                Padding = new Xamarin.Forms.Thickness(AppResources.Constants.LoginFormHorizontalPadding, _verticalPadding),
                Spacing = DeviceExtensions.OnDevice(1, 5),
                Children =
                {
                    _noteBeginLabel,
                    _noteEndLabel
                }
            };
            // With VerticalOptions End on the content, the note stays at the bottom of this
            // fixed-height area.
            HeightRequest = _height;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();
            // Both halves share one style so they read as one sentence.
            _noteBeginLabel.SetStyle(AppResources.Styles.FooterLabel);
            _noteEndLabel.SetStyle(AppResources.Styles.FooterLabel);
        }
    }
}
