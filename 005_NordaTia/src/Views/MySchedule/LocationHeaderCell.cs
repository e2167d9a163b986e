/*
 * Renders a header cell that names a location: one truncating label on a light gray band with
 * horizontal padding. The text comes from a LocationName property on the binding context, bound by
 * string path, and RemoveBindings unbinds it again.
 */
using Common.UI.CustomControls;
using Common.UI.Extensions;
using static NordaTia.Resources.AppResources;
using Xamarin.Forms;
using static Common.Resources.AppResources.Constants;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Views.MySchedule
{
    public class LocationHeaderCell : BaseCell
    {
        private ExtendedLabel _locationLabel;
        protected override void Initialize()
        {
            base.Initialize();

            // Fixed cell height from one of two OnDevice values, set before the layout is built.
            Height = OnDevice(30, 40);

            _locationLabel = new ExtendedLabel
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                AutomationId = $"{this.GetType().Name}__locationLabel"
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _locationLabel.SetStyle(Styles.LocationLabelStyle);
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            View = new ContentView
            {
                Content = _locationLabel,
                BackgroundColor = Colors.Background.LightGray,
                Padding = new Thickness(HorizontalPadding, 0)
            };
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _locationLabel.SetBinding(Label.TextProperty, "LocationName");
        }

        protected override void RemoveBindings()
        {
            _locationLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
    }
}
