/*
 * Draws the header row of one day group in the availability list: a bold label bound to the item's
 * Text, inside a white frame whose top corners alone are rounded, using HeaderRadius.
 */
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Enums;
using NordaTia.ViewModels.MyTime.Availability;
using Xamarin.Forms;
using static NordaTia.Resources.AppResources.Styles;

namespace NordaTia.Views.MyTime.Availability
{
    public class AvailabilityDayHeaderCell : BaseCell<AvailabilityDayHeaderItemViewModel>
    {
        ExtendedLabel _label;

        protected override void Initialize()
        {
            base.Initialize();

            _label = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Style = Labels.Black15Bold
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            // Height is set from 38 scaled by OnDevice before the frame is built, because the
            // frame copies it into HeightRequest. Changing one without the other would make the
            // cell and its content disagree.
            Height = 38.OnDevice();

            View = new ExtendedFrame
            {
                HeightRequest = Height,
                Padding = new Thickness(Constants.HorizontalPadding,0),
                BackgroundColor = Color.White,
                CustomCorners = (ViewCorner.TopLeft | ViewCorner.TopRight, Resources.AppResources.Constants.HeaderRadius),
                Content = _label
            };
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _label.SetBinding(Label.TextProperty, nameof(AvailabilityDayHeaderItemViewModel.Text));
        }
    }
}
