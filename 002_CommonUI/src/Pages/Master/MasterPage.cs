/*
 * Standard master page that installs a MasterHeaderView before base initialization runs and
 * repopulates its view model's data each time the page appears.
 */
using Common.UI.Views.Master;

using Xamarin.Forms;

namespace Common.UI.Pages.Master
{
	public class MasterPage<TMasterPageViewModel> : BaseMasterPage<TMasterPageViewModel>
		where TMasterPageViewModel : ViewModels.Master.MasterPageViewModel, new()
	{
		protected override void Initialize()
		{
			HeaderView = new MasterHeaderView();
			base.Initialize();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			ViewModel.PopulateData();
		}
	}
}
