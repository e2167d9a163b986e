/*
 * Wraps one availability entry for the calendar list. Assigning Model copies its start and end
 * times of day, all-day flag, availability type and a past-request flag into the item, then
 * rebuilds the swipe actions. When cancelling is possible, the single Cancel action runs
 * CancelAsync through the injected Loader, which supplies the owning tab view model. CancelAsync
 * asks for confirmation on the main thread and calls the time service with the entry's start and
 * end. On success it shows a toast and reloads the tab.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Services;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Models.MyTime;
using static NordaTia.Resources.AppResources.Colors;
using NordaTia.ViewModels.Shared;
using NordaTia.Views.MyTime;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime.Calendar
{
	public class CalendarAvailabilityItemViewModel : BaseMyTimeItemViewModel
	{
		protected readonly MyTimeService MyTimeService;

		private AvailabilityModel _model;

		public AvailabilityType AvailabilityType { get; set; }

		public AvailabilityModel Model
		{
			get
			{
				return _model;
			}
			set
			{
				// The copies run only when the model really changes, but UpdateAvailableActions
				// runs on every assignment, including a repeated one.
				if (SetProperty(ref _model, value, nameof(Model)))
				{
					StartTime = Model.StartDateTime.TimeOfDay;
					EndTime = Model.EndDateTime.TimeOfDay;
					IsAllDay = Model.IsAllDay;
					AvailabilityType = Model.AvailabilityType;
					// Entries whose request lies in the past are shown disabled.
					IsEnabled = !Model.IsRequestInThePast;
				}

				UpdateAvailableActions();
			}
		}

		/// <summary>
		/// The Cancel command calls this delegate with CancelAsync, so it has to be set before that
		/// action is used.
		/// </summary>
		public BaseTabViewModel.DataLoader Loader { private get; set; }

		public CalendarAvailabilityItemViewModel()
		{
			MyTimeService = Autofac.ResolutionExtensions.Resolve<MyTimeService>(Common.Infrastructure.IoC.Container);
		}

		protected override void UpdateAvailableActions()
		{
			// When cancelling is not possible, RightActions keeps whatever it held before; it is
			// not cleared.
			if (Model.IsCancelPossible)
			{
				RightActions = new List<ContextActionViewModel>()
				{
						new ContextActionViewModel()
						{
							Text = Common.Resources.Multilingual.CommonLabels.Cancel,
							Color = AppColors.MainOrange,
							Command = new ThreadSafeCommand(async () => await Loader(CancelAsync).ConfigureAwait(false))
						}
				};
			}
		}

		private async Task CancelAsync(BaseTabViewModel tabViewModel)
		{
			var title = string.Format(Resources.Multilingual.Labels.CancelAvailabilityTitleFormat, Model.AvailabilityType.ToUIString());
			var timePeriod = Model.IsAllDay ? Resources.Multilingual.Labels.AllDay :
				$"{Model.StartDateTime.ToShortTimeString()} - {Model.EndDateTime.ToShortTimeString()}";
			var message = string.Format(Resources.Multilingual.Labels.CancelAvailabilityMessageFormat, 
				Model.AvailabilityType.ToUIString(), timePeriod, $"{Model.StartDateTime:ddd} {Model.StartDateTime.ToShortDateString()}");
			// Set inside the dialog callback, so it stays false if the user picks Go Back.
			var cancelApproved = false;

			await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
			{
				var result = await Common.BaseApp.NavPage.DisplayAlert(title, message, Common.Resources.Multilingual.CommonLabels.Continue, Resources.Multilingual.Labels.GoBack).ConfigureAwait(false);
				cancelApproved = result;
			}).ConfigureAwait(false);

			if (cancelApproved)
			{
				// The tab shows loading only around the service call, not while the dialog is
				// open.
				tabViewModel.IsLoading = true;
				var result = await MyTimeService.CancelAvailabilityAsync(Model.StartDateTime, Model.EndDateTime).ConfigureAwait(false);
				tabViewModel.IsLoading = false;
				if (result.Success)
				{
					tabViewModel.ToastMessage = Resources.Multilingual.Labels.AvailabilityChangedSuccessfully;
					// A successful cancel reloads the whole tab, so the list is rebuilt from the
					// service.
					tabViewModel.PopulateData();
				}
				else
				{
					await Common.BaseApp.ShowError(result).ConfigureAwait(false);
				}
			}
		}
	}
}
