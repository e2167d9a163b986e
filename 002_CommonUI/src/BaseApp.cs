/*
 * Fills the shared navigation table with page factories for login, host name and the two
 * location-selection pages, and passes the resume event on to the page on screen.
 */
using Xamarin.Forms;
using Common.UI.Pages.HostName;
using Common.UI.Pages.Login;
using Common.UI.Pages.SelectLocation;
using Common.UI.ViewModels.HostName;
using Common.UI.ViewModels.Login;
using Common.UI.ViewModels.SelectLocation;
using Common.Enums;
using Common.Infrastructure.Extensions;
using Common.ViewModels;

namespace Common.UI
{
	public abstract class BaseApp : Common.BaseApp
	{
		protected override void InitializeCommonPagesNavigation()
		{
			// Each entry is a factory, so every navigation builds a new page instead of reusing
			// one.
			NavActionsBetweenCommonPages[CommonPageIndex.Login] = () =>
				new LoginPage<LoginViewModel>();
			NavActionsBetweenCommonPages[CommonPageIndex.HostName] = () =>
				new HostNamePage<HostNameViewModel>();
			NavActionsBetweenCommonPages[CommonPageIndex.SelectLocationAfterLogin] = () => 
				new SelectLocationPage(true);
			NavActionsBetweenCommonPages[CommonPageIndex.SelectLocation] = () => 
				new SelectLocationPage();
		}

        protected override void OnResume()
        {
            base.OnResume();

            // Skipped when there is no navigation page or no current page; otherwise the page's
            // non-public OnAppResume is called by name.
            if (NavPage?.CurrentPage is { } page) page.InvokeNonPublic("OnAppResume");
        }
	}
}
