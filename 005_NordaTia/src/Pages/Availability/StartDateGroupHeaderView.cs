/*
 * Group header for a grouped list: a bold label on a light gray band, bound to the group's Year
 * property. StartDatePage uses it as its GroupHeaderTemplate.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Resources;
using Xamarin.Forms;

namespace NordaTia.Pages.Availability
{
    public class StartDateGroupHeaderView : BaseCell
    {
        private ExtendedLabel _yearLabel;

        public StartDateGroupHeaderView() : base(null)
        { }

        protected override void Initialize()
        {
            base.Initialize();

            _yearLabel = new ExtendedLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            var mainLayout = new ContentView
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                Content = _yearLabel,
                Padding = new Thickness(20.DeviceValue(), 16.DeviceValue())
            };

            View = mainLayout;
            // Both the cell Height and the view HeightRequest get the same value, which keeps the
            // header row at a fixed height.
            View.HeightRequest = Height = 52.DeviceValue();
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            // Bound by a string, so the group object must expose a property named Year; a rename
            // there is not caught at compile time and leaves the label empty.
            _yearLabel.SetBinding(Label.TextProperty, "Year");
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _yearLabel.SetStyle(AppResources.Styles.Labels.Black15Bold);
        }
    }
}
