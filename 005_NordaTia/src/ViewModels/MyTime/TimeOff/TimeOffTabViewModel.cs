/*
 * Drives the time-off tab. On appearing it shows a toast if a request was just submitted, then
 * reloads unless the static NeedPopulateDataOnAppearing flag was cleared by the request page's
 * Back. PopulateDataAsync fetches balances and requests from the time service and rebuilds both
 * lists on the main thread. It then sets HasTimeOffBalances, HasTimeOffRequests and HasData from
 * what arrived. The location time from that fetch seeds the dates of the request page that
 * ChooseActionCommand opens. Each request item's cancel command hands its model, together with
 * this tab, to the cancellation helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.Extensions;
using Common.Models;
using Common.Services;
using Core.Collections;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.MyTime;
using NordaTia.Pages.MyTime;
using NordaTia.ViewModels.Shared;
using NordaTia.Views.MyTime;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime.TimeOff
{
	public class TimeOffTabViewModel : BaseTabViewModel
	{
		private bool _hasTimeOffRequests;
		private bool _hasTimeOffBalances;
		private bool _hasData = true;
		/// <summary>
		/// Taken from the last successful load. Before any load it is the default DateTime, so
		/// ChooseAction would pass that date and the next day.
		/// </summary>
		private DateTime _locationDateTime;
		private bool _isBalancesSectionExpanded;
		private ScrolledIndexPathModel _timeOffScrollPosition;
		/// <summary>
		/// DeviceExtensions.OnPlatform picks between an observable collection and null.
		/// PopulateDataAsync uses the same platform split to either refill this collection in place
		/// or assign a new list.
		/// </summary>
		private IList<TimeOffItemViewModel> _timeOffItems = DeviceExtensions.OnPlatform<ExtendedObservableCollection<TimeOffItemViewModel>>(
			new ExtendedObservableCollection<TimeOffItemViewModel>(), null, null);
		private ExtendedObservableCollection<TimeOffBalanceItemViewModel> _balanceItems = new ExtendedObservableCollection<TimeOffBalanceItemViewModel>();

		/// <summary>
		/// Static, so the request page can make every tab instance skip one reload; OnAppearing
		/// sets it back to true after reading it.
		/// </summary>
		public static bool NeedPopulateDataOnAppearing { get; set; } = true;
		protected IErrorHandler ErrorHandler { get; }
		protected MyTimeService MyTimeService { get; }

		public TimeOffTabViewModel(ICommand showHintCommand)
		{
			ShowHintCommand = showHintCommand;
			ErrorHandler = IoC.Container.Resolve<IErrorHandler>();
			MyTimeService = IoC.Container.Resolve<MyTimeService>();
			ChooseActionCommand = new ThreadSafeCommand(async () => await ChooseAction().ConfigureAwait(false));
		}

		#region Properties

		public bool HasTimeOffRequests
		{
			get { return _hasTimeOffRequests; }
			set { SetProperty(ref _hasTimeOffRequests, value, nameof(HasTimeOffRequests)); }
		}

		public bool HasTimeOffBalances
		{
			get { return _hasTimeOffBalances; }
			set { SetProperty(ref _hasTimeOffBalances, value, nameof(HasTimeOffBalances)); }
		}

		public bool HasData
		{
			get { return _hasData; }
			set
			{
				// IsListVisible depends on HasData, so its change is raised only when HasData
				// actually changes.
				if (SetProperty(ref _hasData, value, nameof(HasData)))
				{
					OnPropertyChanged(nameof(IsListVisible));
				}
			}
		}

		public bool IsBalancesSectionExpanded
		{
			get { return _isBalancesSectionExpanded; }
			set { SetProperty(ref _isBalancesSectionExpanded, value, nameof(IsBalancesSectionExpanded)); }
		}

		public ScrolledIndexPathModel TimeOffScrollPosition
		{
			get { return _timeOffScrollPosition; }
			set { SetProperty(ref _timeOffScrollPosition, value, nameof(TimeOffScrollPosition)); }
		}

		public IList<TimeOffItemViewModel> TimeOffItems
		{
			get { return _timeOffItems; }
			set { SetProperty(ref _timeOffItems, value, nameof(TimeOffItems)); }
		}

		public ExtendedObservableCollection<TimeOffBalanceItemViewModel> BalanceItems
		{
			get
			{
				return _balanceItems;
			}
			set
			{
				SetProperty(ref _balanceItems, value, nameof(BalanceItems));
			}
		}

		/// <summary>
		/// The list stays hidden until the first load finishes, even though HasData starts out
		/// true.
		/// </summary>
		public bool IsListVisible => HasData && !IsFirstLoad;

		public ICommand ShowHintCommand { get; }

		public ICommand ChooseActionCommand { get; set; }

		/// <summary>
		/// Records a submission seen in OnAppearing so the next successful load can choose the
		/// scroll position; that load clears it again.
		/// </summary>
		private bool _requestWasSubmitted { get; set; }

		#endregion

		#region Overrides

		public override void OnAppearing()
		{
			base.OnAppearing();

			// The request page leaves a message in the service on success. Clearing it here makes
			// the toast appear only once.
			_requestWasSubmitted = !string.IsNullOrEmpty(MyTimeService.SubmitTimeOffRequestMessage);
			if (_requestWasSubmitted)
			{
				ToastMessage = Resources.Multilingual.Labels.SuccessTimeOffRequest;
				MyTimeService.SubmitTimeOffRequestMessage = null;
			}

			// While a load is running, no new load starts and the flag is left unchanged.
			if (!IsLoading)
			{
				if (NeedPopulateDataOnAppearing)
				{
					PopulateData();
				}
				NeedPopulateDataOnAppearing = true;
			}
		}

		#endregion

		#region Methods

		protected override async Task PopulateDataAsync()
		{
			var result = await MyTimeService.GetTimeOffDataAsync().ConfigureAwait(false);
			if (result.Success)
			{
				var data = result.Data;
				// Falls back to device time when the service returns no location time.
				_locationDateTime = data.LocationDateTime ?? DateTime.Now;

				// The bound collections and flags are changed on the main thread, using the data
				// captured above.
				Device.BeginInvokeOnMainThread(() =>
				{
					if (data?.PtoBalanceList?.Any() == true)
					{
						BalanceItems = new ExtendedObservableCollection<TimeOffBalanceItemViewModel>(data.PtoBalanceList.Select(TimeOffBalanceItemViewModel.FromModel));
						HasTimeOffBalances = true;
					}
					else
					{
						BalanceItems = new ExtendedObservableCollection<TimeOffBalanceItemViewModel>();
						HasTimeOffBalances = false;
					}

					if (data?.TimeOffList?.Any() == true)
					{
						// Despite its name this is a bool: whether a list was already showing
						// before this load.
						var oldItemsCount = TimeOffItems?.Any() == true;
						var timeOfItems = data.TimeOffList.Select(model => new TimeOffItemViewModel()
						{
							CancelCommand = new ThreadSafeCommand(async (timeOffModel) => await OnCancelTimeAction((TimeOffModel)timeOffModel).ConfigureAwait(false)),
							Model = model
						}).ToList();

						DeviceExtensions.OnPlatform(() =>
						{
							(TimeOffItems as ExtendedObservableCollection<TimeOffItemViewModel>)?.ResetRange(timeOfItems);
						}, () =>
						{
							TimeOffItems = timeOfItems;

						}, null, null);

						// Scrolls only when a list existed before this load. For example, with
						// balances expanded and a request just submitted, row 0 of section 0 is
						// centred; in every other case it goes to the start.
						if (oldItemsCount && data.TimeOffList.Any())
						{
							var position = IsBalancesSectionExpanded && _requestWasSubmitted ? ScrollToPosition.Center : ScrollToPosition.Start;
							TimeOffScrollPosition = new ScrolledIndexPathModel(0, 0, position, true);
						}

						HasTimeOffRequests = true;
					}
					else
					{
						HasTimeOffRequests = false;
					}

					// For example, no balances and two requests gives true. When both are empty it
					// gives false, which hides the list through IsListVisible.
					HasData = HasTimeOffBalances || HasTimeOffRequests;
					IsFirstLoad = false;
					_requestWasSubmitted = false;
				});
			}
			else
			{
				// On failure the lists, flags and IsFirstLoad keep their previous values.
				await ErrorHandler.ShowErrorAsync(result).ConfigureAwait(false);
			}
		}

		protected override void OnFirstLoadChanged()
		{
			// IsListVisible reads IsFirstLoad, so bindings need this notification when it changes.
			OnPropertyChanged(nameof(IsListVisible));
		}


		#endregion

		#region Private

		private async Task ChooseAction()
		{
			await Nav.Instance.Push(() =>
			{
				// Passes the location's date at midnight and the following midnight. For example,
				// a location time of 14:30 gives that day at 00:00 and the next day at 00:00.
				return new TimeOffRequestPage(_locationDateTime.Date, _locationDateTime.Date.AddDays(1));
			}).ConfigureAwait(false);
		}

		private async Task OnCancelTimeAction(TimeOffModel model)
		{
			// The helper receives this tab along with the model to cancel.
			await CancelTimeOffHelper.ShowCancellationPopUp(model, this).ConfigureAwait(false);
		}

		#endregion
	}
}
