/*
 * Blank spacer row: the cell Height is set to 24.DeviceValue() first, and then a BoxView is given
 * that same height.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using NordaTia.ViewModels.MyTime;
using Xamarin.Forms;
namespace NordaTia.Views.MyTime
{
    public class EmptyCell : BaseCell<EmptyItemViewModel>
    {
        protected override void BuildLayout()
        {
            base.BuildLayout();
            Height = 24.DeviceValue();
            View = new BoxView { HeightRequest = Height };
        }
    }
}
