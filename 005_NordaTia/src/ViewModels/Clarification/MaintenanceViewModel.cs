/*
 * Server maintenance screen that is excluded from page restoring. Its try-again button sends a
 * test request through ServerMaintenanceManager and leaves the page once the server answers
 * outside maintenance.
 */
using System;
using Autofac;
using Common.Analytics;
using Common.Attributes;
using Common.Services;
using NordaTia.Infrastructure.Managers;
using NordaTia.Resources.Multilingual;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;

namespace NordaTia.ViewModels.Clarification
{
    [PageRestoring(IsRestoringEnabled = false)]
    [AnalyticsPage("Maintenance")]
    public class MaintenanceViewModel : BaseClarificationViewModel
    {
        protected ServerMaintenanceManager ServerMaintenanceManager { get; } = IoC.Container.Resolve<ServerMaintenanceManager>();

        protected IErrorHandler ErrorHandler { get; } = IoC.Container.Resolve<IErrorHandler>();
        
        public MaintenanceViewModel()
        {
            Title = Labels.MaintenanceTitle;
            Message = Labels.MaintenanceMessage;
            ImageSource = "maintenance";
            ButtonText = Labels.TryAgain;
            ButtonCommand = new ThreadSafeCommand(TryAgainCommandHandler);
        }

        private async void TryAgainCommandHandler()
        {
            try
            {
                IsLoading = true;

                // Outcomes: if the server is still in maintenance, the page stays as it is;
                // success, or an error that requires logging out, pops this page; any other error
                // is shown through the error handler.
                var result = await ServerMaintenanceManager.SendTestRequestAsync().ConfigureAwait(true);
                
                if (!ServerMaintenanceManager.IsServerMaintenance(result))
                {
                    if (result.Success || result.Error.IsLogOutNecessary)
                    {
                        await Nav.Instance.Pop().ConfigureAwait(false);
                    }
                    else
                    {
                        await ErrorHandler.ShowErrorAsync(result).ConfigureAwait(false);
                    }
                }

            }
            finally
            {
                // Runs in finally, so the loading indicator clears even if the request or the
                // navigation throws.
                IsLoading = false;
            }
        }
    }
}
