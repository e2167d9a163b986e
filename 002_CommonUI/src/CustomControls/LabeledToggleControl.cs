/*
 * Lays out a label and a ToggleControl in a horizontal row, filled from text and isOn, with the
 * toggle tinted in the shared button colour. DeviceExtensions.OnPlatform picks one of two
 * arrangements: the first adds the toggle after the label and moves the row to the end, and the
 * second inserts the toggle before the label and lets the label expand.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.UI.CustomControls
{
    [Preserve(AllMembers = true)]
    public class LabeledToggleControl : StackLayout
    {
        public Label Label { get; set; }

        public ToggleControl Toggle { get; set; }

        public LabeledToggleControl(
            string text = "",
            bool isOn = false)
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = DeviceExtensions.OnPlatform(10, 0, 0);
            Padding = 0;

            Label = new Label
            {
                Text = text,
                VerticalOptions = LayoutOptions.Center
            };

            Toggle = new ToggleControl
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Checked = isOn,
                OnTintColor = AppResources.Colors.ButtonBackground
            };

            // The label is added first so that the second arrangement's Insert at index 0 can
            // place the toggle ahead of it.
            Children.Add(Label);

            DeviceExtensions.OnPlatform(() =>
            {
                HorizontalOptions = LayoutOptions.EndAndExpand;
                Children.Add(Toggle);
            },
            () =>
            {
                Children.Insert(0, Toggle);
                Label.HorizontalOptions = LayoutOptions.StartAndExpand;
                Toggle.HorizontalOptions = LayoutOptions.Start;
            });
        }
    }
}
