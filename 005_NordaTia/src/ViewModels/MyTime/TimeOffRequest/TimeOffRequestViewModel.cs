/*
 * Backs the time-off request form, made of an all-day switch and start and end date-time rows.
 * Changes to the rows go to CheckTime, which pushes the end forward when needed, sets an error on
 * the end row and enables Submit. The all-day switch toggles the pickers between date-only and
 * date-and-time and shifts a midnight end by one day. InitWithDates must be called before the form
 * is used, because it sets the date limits and initial values and wires the change and unselect
 * callbacks. Submit sends the range, the all-day flag and the message to the time service. On
 * success it leaves a message for the time-off tab's toast and pops the page; otherwise it shows
 * an alert.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Models;
using Common.Services;
using static Common.UI.CustomControls.InlineDatePicker;
using NordaTia.Models.MyTime;
using NordaTia.ViewModels.MyProfile;
using NordaTia.ViewModels.MyTime.TimeOff;
using Xamarin.Forms;
using NordaTia.ViewModels.MyTime.Calendar;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using static NordaTia.Resources.AppResources.Colors;

namespace NordaTia.ViewModels.MyTime.TimeOffRequest
{
	[AnalyticsPage("TimeOffRequest")]
	public class TimeOffRequestViewModel : BaseNavigationPageViewModel
	{
		/// <summary>
		/// Both time rows offer minutes in 15-minute steps.
		/// </summary>
		private const int MINUTEINTERVAL = 15;
		/// <summary>
		/// 0 when neither row is selected, 1 for the start row and 2 for the end row; UselectAction
		/// sets it.
		/// </summary>
		private int _selectedTimeIndex = 0;
		private bool _isSubmitEnabled = true;
		private string _message;
		private readonly MyTimeService _myTimeService;

		public DateTime TimeOffDateStart { get; set; }
		public DateTime MinimumDate { get; set; }
		public bool FromRestoreState { get; set; }

		public int SelectedTimeIndex
		{
			get { return _selectedTimeIndex; }
			set { SetProperty(ref _selectedTimeIndex, value, nameof(SelectedTimeIndex)); }
		}

		public string Message
		{
			get { return _message; }
			set { SetProperty(ref _message, value, nameof(Message)); }
		}

		public bool IsSubmitEnabled
		{
			get { return _isSubmitEnabled; }
			set { SetProperty(ref _isSubmitEnabled, value, nameof(IsSubmitEnabled)); }
		}
		
		public RowSwitchViewModel AllDayViewModel { get; } = new RowSwitchViewModel()
		{
			Text = Resources.Multilingual.Labels.AllDay,
			IsVisible = true,
			IsToggled = false
		};

		public RowDateTimeViewModel StartTimeViewModel { get; } = new RowDateTimeViewModel()
		{
			Text = Resources.Multilingual.Labels.Start,
			IsSelected = false,
			MinuteInterval = MINUTEINTERVAL
		};

		public RowDateTimeViewModel EndTimeViewModel { get; } = new RowDateTimeViewModel()
		{
			Text = Resources.Multilingual.Labels.End,
			IsSelected = false,
			MinuteInterval = MINUTEINTERVAL
		};
		
		public ICommand SubmitCommand { get; set; }

		public TimeOffRequestViewModel()
		{
			PageTitle = Resources.Multilingual.Labels.RequestTimeOff;
			_myTimeService = Autofac.ResolutionExtensions.Resolve<MyTimeService>(Common.Infrastructure.IoC.Container);

			// Overrides the initializer's false, so the form opens in all-day mode, and
			// AdjustTimeFormat in InitWithDates then chooses date-only pickers.
			AllDayViewModel.IsToggled = true;
			AllDayViewModel.ChangedCommand = new ThreadSafeCommand(UpdateAllDayState);
			SubmitCommand = new ThreadSafeCommand(async () => await Submit().ConfigureAwait(false));
		}

		protected override bool IsCancelOnBackButton => true;
		
		public void InitWithDates(DateTime minDate, DateTime date)
		{
			TimeOffDateStart = date;
			MinimumDate = minDate;
			// Both rows start at the same value. That is a valid range in all-day mode, where
			// start and end may be equal.
			InitStartDateTimeModel();
			InitEndDateTimeModel();
			StartTimeViewModel.UnselectAction = UselectAction;
			EndTimeViewModel.UnselectAction = UselectAction;
			AdjustTimeFormat();
		}

		public override void OnAppResume()
		{
			base.OnAppResume();
			StartTimeViewModel.UpdateTime();
			EndTimeViewModel.UpdateTime();
		}

		public void CheckTime(bool isStartDate)
		{
			if (isStartDate)
			{
				// All-day ranges may start and end on the same value, so an equal end is kept.
				// Timed ranges need a strictly later end, so an end not after the start becomes
				// one hour after it; for example, moving the start to 10:00 while the end is 09:30
				// sets the end to 11:00.
				if (AllDayViewModel.IsToggled)
				{
					if (StartTimeViewModel.DateTime > EndTimeViewModel.DateTime)
					{
						EndTimeViewModel.DateTime = StartTimeViewModel.DateTime;
					}
				}
				else
				{
					if (StartTimeViewModel.DateTime >= EndTimeViewModel.DateTime)
					{
						EndTimeViewModel.DateTime = StartTimeViewModel.DateTime.AddHours(1);
					}
				}
			}

			// Only a start change moves the end. An end edited to before the start is left where
			// it is and flagged with an error.
			ValidateDateTimeRange();

			// Follows the same rule as ValidateDateTimeRange, so Submit is disabled exactly when
			// the end row shows an error.
			IsSubmitEnabled = AllDayViewModel.IsToggled ? EndTimeViewModel.DateTime >= StartTimeViewModel.DateTime : EndTimeViewModel.DateTime > StartTimeViewModel.DateTime;
		}

		public override void Back()
		{
			// FromRestoreState decides whether the calendar reloads, while the time-off tab always
			// skips its next reload.
			CalendarTabViewModel.NeedPopulateDataOnAppearing = this.FromRestoreState;
			TimeOffTabViewModel.NeedPopulateDataOnAppearing = false;
			base.Back();
		}

		private void InitStartDateTimeModel()
		{
			StartTimeViewModel.MinimumDate = MinimumDate.Date;
			// Only the minimum limits the range; there is no upper date limit.
			StartTimeViewModel.MaximumDate = DateTime.MaxValue;
			StartTimeViewModel.DateTime = TimeOffDateStart;
			StartTimeViewModel.ChangedCommand = new ThreadSafeCommand(() => CheckTime(true));
		}

		private void InitEndDateTimeModel()
		{
			EndTimeViewModel.MinimumDate = MinimumDate.Date;
			EndTimeViewModel.MaximumDate = DateTime.MaxValue;
			EndTimeViewModel.DateTime = TimeOffDateStart;
			EndTimeViewModel.ChangedCommand = new ThreadSafeCommand(() => CheckTime(false));
		}
		
		private void UpdateAllDayState()
		{
			// Passing false validates the range without moving the end.
			CheckTime(false);
			AdjustTimeFormat();

			// For example, switching to all-day with an end at 00:00 on the 5th moves it to the
			// 4th, unless the 4th is before the end row's minimum date. Switching back to timed
			// with a 00:00 end moves it one day forward.
			if (AllDayViewModel.IsToggled)
			{
				if (EndTimeViewModel.DateTime.Hour == 0)
				{
					EndTimeViewModel.DateTime = EndTimeViewModel.DateTime.AddDays(-1) < EndTimeViewModel.MinimumDate ? 
						EndTimeViewModel.DateTime : EndTimeViewModel.DateTime.AddDays(-1);
				}
			}
			else
			{
				if (EndTimeViewModel.DateTime.Hour == 0)
				{
					EndTimeViewModel.DateTime = EndTimeViewModel.DateTime.AddDays(1);
				}
			}
		}

		private void AdjustTimeFormat()
		{
			var mode = AllDayViewModel.IsToggled ? DatePickerMode.Date : DatePickerMode.DateAndTime;
			EndTimeViewModel.DatePickerMode = mode;
			StartTimeViewModel.DatePickerMode = mode;
		}

		private void ValidateDateTimeRange()
		{
			if (AllDayViewModel.IsToggled)
			{
				var hasError = EndTimeViewModel.DateTime < StartTimeViewModel.DateTime;
				EndTimeViewModel.Error = hasError ? Resources.Multilingual.Labels.TimeOffRequestEndDateError : string.Empty;
			}
			else
			{
				var hasError = EndTimeViewModel.DateTime <= StartTimeViewModel.DateTime;
				EndTimeViewModel.Error = hasError ? Resources.Multilingual.Labels.TimeOffRequestEndDateStrictError : string.Empty;
			}
		}
		
		private void UselectAction(RowDateTimeViewModel currentViewModel)
		{
			// Selecting one row deselects the other, so at most one row is selected at a time.
			if (currentViewModel.IsSelected)
			{
				if (currentViewModel == StartTimeViewModel)
				{
					EndTimeViewModel.IsSelected = false;
					SelectedTimeIndex = 1;
				}
				else
				{
					StartTimeViewModel.IsSelected = false;
					SelectedTimeIndex = 2;
				}
			}
			else
			{
				SelectedTimeIndex = 0;
			}
		}
		
		private async Task Submit()
		{
			IsLoading = true;

			var result = await _myTimeService.SubmitTimeOffRequestAsync(StartTimeViewModel.DateTime, 
				EndTimeViewModel.DateTime, AllDayViewModel.IsToggled, Message).ConfigureAwait(false);

			// A call that succeeds but reports a service error in its data is handled the same way
			// as a failed call.
			if (!result.Success || result.Data.ServiceErrorOccured)
			{
				// Without data, the call's error message is shown; with data, the helper builds
				// the text from the service errors.
				var alertMessage = result.Data == null ? 
					result.Error?.Message : TimeOffRequestHelper.ProcessServiceErrorText(result.Data);

				await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
				{
					await Common.BaseApp.NavPage.DisplayAlert(Resources.Multilingual.Labels.Alert, alertMessage, 
						Common.Resources.Multilingual.CommonLabels.Ok).ConfigureAwait(false);
				}).ConfigureAwait(false);
			}
			else if (result.Success)
			{
				// TimeOffTabViewModel.OnAppearing reads and clears this message, shows the success
				// toast and marks the submission for scroll placement.
				MyTimeService.SubmitTimeOffRequestMessage = Resources.Multilingual.Labels.SuccessTimeOffRequest;
				Nav.Instance.Pop();
			}
			
			// Reached on both paths, after the alert closes or after the pop is requested.
			IsLoading = false;
		}
	}
}
