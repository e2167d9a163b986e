/*
 * Builds the confirmation text for cancelling a time-off request and runs the cancel flow around
 * it. ShowCancellationPopUp shows GetCancellationText's output in a Continue/Go back dialog. Only
 * on Continue does it call the shared MyTimeService, report the outcome through the view model's
 * toast or the app's error display, and then reload the view model's data.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.MyTime;
using NordaTia.Resources.Multilingual;
using NordaTia.Views.MyTime;
using Xamarin.Essentials;

namespace NordaTia.Infrastructure.Helpers
{
    public static class CancelTimeOffHelper
    {
        /// <summary>
        /// Resolved once from the container when the class is first used, then shared by every
        /// call.
        /// </summary>
        private static readonly MyTimeService MyTimeService = IoC.Container.Resolve<MyTimeService>();

        public static string GetCancellationText(TimeOffModel model)
        {
            var builder = new System.Text.StringBuilder();
            builder.AppendLine();
            // The text opens with a blank line and the cancelling label, ahead of the date
            // details.
            builder.AppendLine(Labels.TimeOffCancellingRequest);

            // Only the dates are compared, so a request on a single date counts as one day
            // whatever its start and end times.
            bool oneDay = model.EndDate == model.StartDate;
            bool withoutDescripton = string.IsNullOrEmpty(model.Description) && string.IsNullOrWhiteSpace(model.Description);

            // With no description, the date line takes one of four shapes, depending on one day
            // versus several days and all-day versus timed. For example, a timed one-day request
            // gives the day name, the short date, then the start and end times joined by " - ".
            if (withoutDescripton)
            {
                if (oneDay)
                {
                    if (model.IsAllDay)
                    {
                        builder.AppendLine($"{model.StartDate:ddd} {model.StartDate:d}, {Labels.AllDay}");
                    }
                    else
                    {
                        builder.AppendLine($"{model.StartDate:ddd} {model.StartDate:d} {model.StartTime.ToShortTimeString()} - {model.EndTime.ToShortTimeString()}");
                    }
                }
                else
                {
                    if (model.IsAllDay)
                    {
                        builder.AppendLine($"{model.StartDate:ddd} {model.StartDate:d} - {model.EndDate:ddd} {model.EndDate:d}, {Labels.AllDay}");
                    }
                    else
                    {
                        builder.AppendLine($"{model.StartDate:ddd} {model.StartDate:d} {model.StartTime.ToShortTimeString()} - {model.EndDate:ddd} {model.EndDate:d} {model.EndTime.ToShortTimeString()}");
                    }
                }
            }
            else
            {
                // With a description the order is: time line, date range line, description, blank
                // line, then the recurrent label. A null description or label becomes an empty
                // line.
                builder.AppendLine(model.IsAllDay ? Labels.AllDay : model.StartTime.ToShortTimeString() + " - " + model.EndTime.ToShortTimeString());
                builder.AppendLine($"{model.StartDate:ddd}  {model.StartDate:d} - {model.EndDate:ddd}  {model.EndDate:d}");
                builder.AppendLine(model.Description ?? "");
                builder.AppendLine();
                builder.AppendLine(Labels.TimeOffRecurrent ?? "");
            }

            return builder.ToString();
        }

        public static async Task ShowCancellationPopUp(TimeOffModel model, BaseTabViewModel viewModel)
        {
            bool isApproved = false;

            // The dialog answer is copied into the captured local inside the main-thread callback
            // and read only after that awaited call returns.
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                bool result = await BaseApp.NavPage
                                           .DisplayAlert(Labels.TimeOffTitle,
                                                         GetCancellationText(model),
                                                         CommonLabels.Continue,
                                                         Labels.GoBack)
                                           .ConfigureAwait(false);
                isApproved = result;
            }).ConfigureAwait(false);

            if (isApproved)
            {
                // Loading is switched on before the service call so the tab shows progress while
                // the request is cancelled.
                viewModel.IsLoading = true;

                var cancelResult = await MyTimeService.CancelTimeOffRequest(model.TimeOffRequestId).ConfigureAwait(false);
                    
                if (cancelResult.Success)
                {
                    viewModel.ToastMessage = Labels.TimeOffRequestCancelled;
                }
                else
                {
                    await BaseApp.ShowError(cancelResult).ConfigureAwait(false);
                }

                // Data is reloaded after both success and failure, so the list reflects the
                // server's current state.
                viewModel.PopulateData();
            }
        }
    }
}
