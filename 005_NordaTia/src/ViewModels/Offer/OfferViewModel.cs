/*
 * Lets the user offer one of their shifts, with an optional message. PopulateDataAsync loads the
 * shift details into ShiftInfo, which must be assigned before loading. SubmitCommand sends the
 * offer and sets a success toast. Both load and submit pass their result to CheckResultAsync,
 * which shows any error and navigates back. For a load, it navigates back only on failure; for a
 * submit, it always does.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared.Shifts;

namespace NordaTia.ViewModels.Offer
{
	[AnalyticsPage("Offer")]
	public class OfferViewModel : BaseNavigationPageViewModel
	{
		#region Fields

		private ICommand _submitCommand;

        private MyScheduleService MyScheduleService { get; } = IoC.Container.Resolve<MyScheduleService>();

		#endregion

		#region Propeties

		public long ShiftId { get; set; }

		public bool IsNeedSkipPrevPage { get; set; }

		/// <summary>
		/// The caller must set this before the page populates, because PopulateDataAsync writes the
		/// loaded shift into it.
		/// </summary>
		public ShiftInfoViewModel ShiftInfo { private get; set; }

		public string Message { get; set; }

		public ICommand SubmitCommand => _submitCommand ??
		                                 (_submitCommand = new ThreadSafeCommand(async () =>
		                                 {
			                                 IsLoading = true;
			                                 var result = await MyScheduleService.OfferShiftAsync(ShiftId, Message).ConfigureAwait(false);
			                                 if (result.Success)
			                                 {
				                                 // The last argument records whether the user wrote a
				                                 // message.
				                                 AnalyticsService.TrackEvent(new SubmitEvent(ActionObject.Offer, ShiftId, !string.IsNullOrEmpty(Message)));
				                                 ShiftActionsHelper.SetToastMessage(ActionSource, Labels.OfferSuccess);
			                                 }

			                                 // The default isNeedNavigationBack is true, so the
			                                 // page closes after both success and failure.
			                                 await CheckResultAsync(result).ConfigureAwait(false);
			                                 IsLoading = false;
		                                 }));

		public MenuActionSource ActionSource { get; set; }
		#endregion

        #region Constructor

        public OfferViewModel()
        {
            PageTitle = Labels.Offer;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// This tracks a cancel event when the user leaves. Closing through CheckResultAsync calls
        /// base.Back directly, so it does not record a cancel.
        /// </summary>
        public override void Back()
        {
            AnalyticsService.TrackEvent(new CancelEvent(ActionObject.Offer, ShiftId));
            base.Back();
        }

		protected override async Task PopulateDataAsync()
		{
			var getShiftDetailsResult = await MyScheduleService.GetShiftDetailsAsync(ShiftId).ConfigureAwait(false);
			if (getShiftDetailsResult.Success)
			{
				ShiftInfo.SetShiftModel(getShiftDetailsResult.Data);
			}

			// Navigates back only when the details could not be loaded.
			await CheckResultAsync(getShiftDetailsResult, !getShiftDetailsResult.Success).ConfigureAwait(false);
		}

		private async Task CheckResultAsync(Common.Infrastructure.DataServices.ServiceResult result, bool isNeedNavigationBack = true)
		{
			await BaseApp.ShowError(result, Labels.Alert).ConfigureAwait(false);

			if (isNeedNavigationBack)
			{
				// Removing the page below this one first makes the back navigation land two levels
				// up.
				if (IsNeedSkipPrevPage)
				{
					await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
					{
						await Nav.Instance.RemovePenultimate().ConfigureAwait(false);
					}).ConfigureAwait(false);
				}

				base.Back();
			}
		}
		#endregion
    }
}
