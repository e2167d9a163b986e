/*
 * Base for profile rows: each row gets the shared row height, keeps to the top of its space, has a
 * white background, and shows or hides itself through the view model's IsVisible.
 */
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using static NordaTia.Resources.AppResources;
using Common.UI.Views;

namespace NordaTia.Views.MyProfile
{
    public class BaseRowView<TViewModel> : BaseView<TViewModel>
        where TViewModel : BaseRowViewModel
    {
        public BaseRowView()
        {
            HeightRequest = Constants.RowHeight;
            VerticalOptions = LayoutOptions.Start;
            BackgroundColor = Color.White;
        }

        public override void SetBindings()
        {
            base.SetBindings();

            this.SetBinding(IsVisibleProperty, nameof(ViewModel.IsVisible));
        }
    }
}
