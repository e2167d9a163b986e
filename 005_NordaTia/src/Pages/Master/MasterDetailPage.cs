/*
 * Sizes the side menu to 0.66 of the screen width in device-independent units (1080 px at density
 * 3 gives 1080 / 3 × 0.66 = 237.6), or to null, as OnDevice selects.
 */
using Common.Infrastructure.Extensions;
using Common.UI.Pages.Master;
using NordaTia.ViewModels.Master;
using Xamarin.Essentials;

namespace NordaTia.Pages.Master
{
    public class MasterDetailPage : CrossCuttingMasterDetailPage<MasterDetailPageViewModel, MasterPage, MasterPageViewModel>
    {
        public MasterDetailPage()
        {
            SideMenuWidth = ((double?)(DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density * 0.66))
                            .OnDevice<double?>(null);
        }
    }
}
