/*
 * Detects the server's maintenance state from a service result and pushes the maintenance page. A
 * side-menu refresh can serve as a test request to probe the server.
 */
using System.Threading.Tasks;
using Autofac;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Services;
using NordaTia.Pages.Clarification;
using Xamarin.Forms;
using NordaTia.Infrastructure.DataServices;

namespace NordaTia.Infrastructure.Managers
{
    public class ServerMaintenanceManager
    {
        private const string ServiceUnavailableErrorText = "The remote server returned an error: (503) .";

        protected SideMenuService SideMenuService { get; } = IoC.Container.Resolve<SideMenuService>();

        public bool IsServerMaintenance(ServiceResult result)
        {
            // Matches only when the error code string exactly equals the 503 text. A null result
            // or a null error gives false.
            return result?.Error?.Code == ServiceUnavailableErrorText;
        }

        public async Task<ServiceResult> SendTestRequestAsync()
        {
            return await SideMenuService.UpdateSideMenuInfoAsync().ConfigureAwait(false);
        }

        public async void ShowMaintenancePage()
        {
            await Nav.Instance.Push(() => new MaintenancePage())
                .ConfigureAwait(false);
        }
    }
}
