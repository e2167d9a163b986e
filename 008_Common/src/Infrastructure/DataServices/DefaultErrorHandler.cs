/*
 * Shows a failed ServiceResult to the user as an alert on the main thread and logs out when the
 * error requires it; successful results show nothing.
 */
using System.Threading.Tasks;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;

namespace Common.Infrastructure.DataServices
{
    public class DefaultErrorHandler : IErrorHandler
    {
        public virtual async Task<bool> ShowErrorAsync(ServiceResult result, string title = null)
        {
            if (!result.Success)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    // The error's own AlertTitle takes precedence over the title argument.
                    await BaseApp.NavPage.DisplayAlert(result.Error.AlertTitle ?? title,
                                                       result.Error.Message,
                                                       CommonLabels.Ok).ConfigureAwait(false);
                }).ConfigureAwait(false);

                // Logout runs only after the alert task completes, because that task is awaited
                // first.
                if (result.Error.IsLogOutNecessary)
                {
                    BaseApp.LogOut();
                }
            }
            
            // Returns true whether or not an error was shown.
            return true;
        }
    }
}
