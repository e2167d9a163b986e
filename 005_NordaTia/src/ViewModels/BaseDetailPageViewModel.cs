/*
 * Chains a side-menu refresh after the shared detail-page data load, so each derived detail page
 * updates the menu once its own base population has completed.
 */
using System.Threading.Tasks;
using Autofac;
using Common.Infrastructure;
using Common.UI.ViewModels.Master;
using NordaTia.Infrastructure.DataServices;

namespace NordaTia.ViewModels
{
    public abstract class BaseDetailPageViewModel : DetailPageViewModel
    {
        /// <summary>
        /// Resolved from the container on every access; nothing is cached.
        /// </summary>
        private SideMenuService SideMenuService => IoC.Container.Resolve<SideMenuService>();

        protected override async Task PopulateDataAsync()
        {
            await base.PopulateDataAsync()
                      .ConfigureAwait(continueOnCapturedContext: false);

            await SideMenuService.UpdateSideMenuInfoAsync()
                                 .ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
