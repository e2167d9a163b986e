/*
 * Backs the notification settings screen, where the user chooses whether to receive notifications,
 * a preferred delivery method, which weekdays to be notified on, and a do-not-disturb time window.
 * PopulateDataAsync loads the profile's settings into the row view models, but only on the first
 * load; later loads refresh verification data and apply any pending ExpectedMethod. When a method
 * needs a missing email or phone number, or needs system notifications turned on, ExpectedMethod
 * records the user's choice before the app leaves for another page or for the system settings. The
 * choice is then applied on the next populate. Row commands set IsChanged, and IsSaveButtonEnabled
 * gates both Save and the unsaved-changes prompt in Back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Services.Interfaces;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Models.Profile;
using NordaTia.Pages;
using NordaTia.Pages.PhoneVerification;
using NordaTia.Pages.SecuritySettings;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.ViewModels.NotificationSettings
{
	[AnalyticsPage("Notifications")]
	public class NotificationSettingsViewModel : BaseNavigationPageViewModel
	{
		#region Fields

		/// <summary>
		/// Set by any user edit, and by the server's IsSaveNecessary flag on first load; once true,
		/// it stays true until the page is rebuilt.
		/// </summary>
		private bool _isChanged;
		private bool _isHintVisible;
		private bool _isPreferredLabelVisible;
		private bool _isNotificationLabelVisible;
		private bool _optOutOfNotificationAllowed;
		private ICommand _showHintCommand;
		private ICommand _hidePopupsCommand;
		private int _selectedTimeIndex;
		private string _status;
		/// <summary>
		/// Set by EnsureNotificationEnabled when Save was stopped because system notifications were
		/// off, so PopulateData can retry the save after the user comes back.
		/// </summary>
		private bool _needCallSaveAfterPopulate;

		/// <summary>
		/// The fixed order here (App, Email, Text) sets the order of the preferred-method buttons;
		/// only methods the server lists as available are kept.
		/// </summary>
		private readonly IEnumerable<(NotificationMethod, string)> MethodNames = new List<(NotificationMethod, string)>()
		{
			(NotificationMethod.App, NordaTia.Resources.Multilingual.Labels.App),
			(NotificationMethod.Email, NordaTia.Resources.Multilingual.Labels.Email),
			(NotificationMethod.Text, NordaTia.Resources.Multilingual.Labels.Text)
		};

        private ProfileService ProfileService { get;} = IoC.Container.Resolve<ProfileService>();

		private INotificationService NotificationService { get; } = DependencyService.Get<INotificationService>();

		#endregion

		#region Propeties
		public RowSwitchViewModel ReceiveNotificationViewModel { get; } = new RowSwitchViewModel
		{
			Text = NordaTia.Resources.Multilingual.Labels.ReceiveNotifications,
			IsVisible = false,
			IsToggled = true
		};

		public RowSwitchButtonsViewModel PreferredMethodViewModel { get; } = new RowSwitchButtonsViewModel
		{
			IsVisible = false
		};

		public RowOptionViewModel NotidficationDaysViewModel { get; } = new RowOptionViewModel
		{
			LabelText = NordaTia.Resources.Multilingual.Labels.NotificationDays,
			IsVisible = false
		};

		public RowSwitchViewModel DoNotDisturbViewModel { get; } = new RowSwitchViewModel
		{
			Text = NordaTia.Resources.Multilingual.Labels.DoNotDisturb,
			IsVisible = false,
			IsToggled = true
		};

		public RowTimeViewModel FromTimeViewModel { get; } = new RowTimeViewModel
		{
			Text = NordaTia.Resources.Multilingual.Labels.FromTime,
			IsVisible = false
		};

		public RowTimeViewModel ToTimeViewModel { get; } = new RowTimeViewModel
		{
			Text = NordaTia.Resources.Multilingual.Labels.ToTime,
			IsVisible = false
		};

		/// <summary>
		/// This list is static, so every instance shares it, and other code can replace it.
		/// IsSaveButtonEnabled compares it with PrevNotificationDays to detect a change in day
		/// selection.
		/// </summary>
		public static IEnumerable<DayOfWeek> NotificationDays { get; set; }

		public bool IsEmailVerified { get; set; }

		public bool IsPhoneVerified { get; set; }

		private bool IsPhoneValid { get; set; }

		public string Email { get; set; }

		public string PhoneNumber { get; set; }

		/// <summary>
		/// This is the day list as loaded from the server. Null until the first successful load,
		/// which keeps the save button disabled.
		/// </summary>
		public IEnumerable<DayOfWeek> PrevNotificationDays { get; set; }

		/// <summary>
		/// This is a method the user picked that could not take effect yet. None means nothing is
		/// pending. PopulateDataAsync applies it if its prerequisite is now met, and always resets
		/// it to None.
		/// </summary>
		public NotificationMethod ExpectedMethod { get; set; }
		public DayOfWeek WeekEndingDay { get; set; }
		public long OpenShiftsNotificationHour { get; set; }

		/// <summary>
		/// Tracks which time row is selected: 0 for none, 1 for From, and 2 for To. It is set by
		/// UselectAction.
		/// </summary>
		public int SelectedTimeIndex
		{
			get => _selectedTimeIndex;
			set => SetProperty(ref _selectedTimeIndex, value);
		}

		public bool IsChanged
		{
			get => _isChanged;
			set
			{
				if (SetProperty(ref _isChanged, value))
				{
					OnPropertyChanged(nameof(IsSaveButtonEnabled));
				}
			}
		}

		public bool IsPreferredLabelVisible
		{
			get => _isPreferredLabelVisible;
			set => SetProperty(ref _isPreferredLabelVisible, value);
		}

		public bool IsNotificationLabelVisible
		{
			get => _isNotificationLabelVisible;
			set => SetProperty(ref _isNotificationLabelVisible, value);
		}

		/// <summary>
		/// Enabled only after data has loaded, when something changed and, if do-not-disturb is on,
		/// the From and To times differ. A null NotificationDays yields null from ?. and does not
		/// count as a day change.
		/// </summary>
		public bool IsSaveButtonEnabled => PrevNotificationDays != null &&
		                                   (IsChanged ||
		                                    NotificationDays?.SequenceEqual(PrevNotificationDays) == false) &&
		                                   (!DoNotDisturbViewModel.IsToggled ||
		                                    FromTimeViewModel.Time != ToTimeViewModel.Time);

		public bool IsHintVisible
		{
			get => _isHintVisible;
			set => SetProperty(ref _isHintVisible, value);
		}

		/// <summary>
		/// Row visibility changes only when the value actually changes, so setting false while it
		/// is already false leaves the rows hidden. The method buttons are made visible on every
		/// set.
		/// </summary>
		public bool OptOutOfNotificationAllowed
		{
			get => _optOutOfNotificationAllowed;
			set
			{
				if (SetProperty(ref _optOutOfNotificationAllowed, value))
				{
					ReceiveNotificationViewModel.IsVisible = value;
					NotidficationDaysViewModel.IsVisible = value;
					DoNotDisturbViewModel.IsVisible = value;
					IsPreferredLabelVisible = true;
					IsNotificationLabelVisible = value;
					FromTimeViewModel.IsVisible = value;
					ToTimeViewModel.IsVisible = value;
				}

				PreferredMethodViewModel.IsVisible = true;
			}
		}

		public string Status
		{
			get => _status;
			set => SetProperty(ref _status, value);
		}

		public ICommand ShowHintCommand => _showHintCommand ?? (_showHintCommand = new ThreadSafeCommand(() => { IsHintVisible = !IsHintVisible; }));

		public ICommand HidePopupsCommand => _hidePopupsCommand ?? (_hidePopupsCommand = new ThreadSafeCommand(() => { IsHintVisible = false; }));

		#endregion

		#region Constructor

		public NotificationSettingsViewModel()
		{
			PageTitle = NordaTia.Resources.Multilingual.Labels.Notifications;
			IsCancelOnBackButton = true;

			ReceiveNotificationViewModel.ChangedCommand = new ThreadSafeCommand(UpdateReceiveState);
			DoNotDisturbViewModel.ChangedCommand = new ThreadSafeCommand(UpdateDoNotDisturbState);
			NotidficationDaysViewModel.ChangeOptionCommand = new ThreadSafeCommand(async () =>
			{
				await Nav.Instance.Push(() => new MultiSelectPage<SelectDaysViewModel>((long) WeekEndingDay)).ConfigureAwait(false);
			});
			PreferredMethodViewModel.ChangedCommand = new ThreadSafeCommand(param => ChangePreferredMode((long) param));
			FromTimeViewModel.ChangedCommand = new ThreadSafeCommand(() => CheckTime(true));
			ToTimeViewModel.ChangedCommand = new ThreadSafeCommand(() => CheckTime(false));

			FromTimeViewModel.UnselectAction = UselectAction;
			ToTimeViewModel.UnselectAction = UselectAction;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// After the base populate, this retries a Save that was stopped for disabled system
		/// notifications. The flag is cleared only once notifications report enabled, so the retry
		/// is attempted on each populate until then.
		/// </summary>
		public override async void PopulateData()
		{
			base.PopulateData();

			if (_needCallSaveAfterPopulate)
			{
				if (NotificationService.GetSettings().IsEnabled == true)
				{
					_needCallSaveAfterPopulate = false;
					await Save(null).ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// If there are unsaved changes, it asks on the main thread. Answering No keeps the user on
		/// the page, and any other path navigates back.
		/// </summary>
		public override async void Back()
		{
			var result = true;

			if (IsSaveButtonEnabled)
			{
				await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
				{
					result = await BaseApp.NavPage.DisplayAlert(NordaTia.Resources.Multilingual.Labels.UnsavedChangesTitle, NordaTia.Resources.Multilingual.Labels.UnsavedChangesText, CommonLabels.Yes, CommonLabels.No).ConfigureAwait(false);
				}).ConfigureAwait(false);
			}

			if (result)
			{
				base.Back();
			}
		}

		/// <summary>
		/// The App method needs system notifications. If they are off,
		/// EnsureNotificationEnabled(true) prompts the user, may open the settings and stop the
		/// save. PopulateData then saves again once the user returns with notifications enabled.
		/// </summary>
		public override async Task Save(object arg)
		{
			if (IsSaveButtonEnabled)
			{
				if (ReceiveNotificationViewModel.IsToggled && (NotificationMethod) PreferredMethodViewModel.SelectedButton == NotificationMethod.App)
				{
					var enableResult = await EnsureNotificationEnabled(true).ConfigureAwait(false);
					if (!enableResult)
					{
						return;
					}
				}

				IsLoading = true;

				var result = await ProfileService.SaveNotificationSettingsAsync(new NotificationSettingsModel
				{
					DontDisturbEnabled = DoNotDisturbViewModel.IsToggled,
					DontDisturbFromHour = FromTimeViewModel.DateTime,
					DontDisturbToHour = ToTimeViewModel.DateTime,
					NotificationDays = NotificationDays,
					OpenShiftsNotificationHour = OpenShiftsNotificationHour,
					PreferredMethod = (NotificationMethod) PreferredMethodViewModel.SelectedButton,
					ReceiveNotifications = ReceiveNotificationViewModel.IsToggled
				}).ConfigureAwait(false);


				// The toast text is stored on MyProfileViewModel for it to show after navigating
				// back. An unsent result or the App method gets plain "changes saved", while Email
				// asks the user to check their inbox.
				if (result.Success)
				{
					AnalyticsService.TrackEvent(new SaveChangeEvent("Notification"));

					if (!result.Data.Sent || result.Data.PreferredMethod == NotificationMethod.App)
					{
						MyProfileViewModel.ToastMessage = NordaTia.Resources.Multilingual.Labels.ChangesSaved;
					}
					else
					{
						if (result.Data.PreferredMethod == NotificationMethod.Email)
						{
							MyProfileViewModel.ToastMessage = NordaTia.Resources.Multilingual.Labels.CheckInboxToVerify;
						}
						else if (result.Data.PreferredMethod == NotificationMethod.Text)
						{
							// Text sends the user to phone verification and removes this page
							// beneath it, so it returns early and skips the base.Back below.
							await Nav.Instance.Push(() => new PhoneVerificationPage(true)).ConfigureAwait(false);
							await Nav.Instance.RemovePenultimate().ConfigureAwait(false);
							return;
						}
					}

					base.Back();
				}
				else
				{
					// On failure the page stays open with the user's edits intact.
					await BaseApp.ShowError(result).ConfigureAwait(false);
				}

				IsLoading = false;
			}
		}

		protected override async Task PopulateDataAsync()
		{
			var notificationsResult = await ProfileService.GetNotificationSettingsAsync().ConfigureAwait(false);
			if (notificationsResult.Success)
			{
				IsEmailVerified = notificationsResult.Data.IsEmailVerified;
				IsPhoneVerified = notificationsResult.Data.IsPhoneVerified;
				IsPhoneValid = notificationsResult.Data.IsPhoneValid;
				Email = notificationsResult.Data.Email;
				PhoneNumber = notificationsResult.Data.PhoneNumber;

				// The editable settings are loaded only on the first load, so returning from child
				// pages does not overwrite the user's unsaved edits.
				if (IsFirstLoad)
				{
					OpenShiftsNotificationHour = notificationsResult.Data.NotificationSettings.OpenShiftsNotificationHour;
					WeekEndingDay = notificationsResult.Data.WeekEndingDate;
					ReceiveNotificationViewModel.IsToggled = notificationsResult.Data.NotificationSettings.ReceiveNotifications;
					FromTimeViewModel.DateTime = notificationsResult.Data.NotificationSettings.DontDisturbFromHour;
					ToTimeViewModel.DateTime = notificationsResult.Data.NotificationSettings.DontDisturbToHour;
					DoNotDisturbViewModel.IsToggled = notificationsResult.Data.NotificationSettings.DontDisturbEnabled;

					// This orders the chosen days starting from the day after WeekEndingDate. For
					// example, with Saturday (6): i=1 gives 7, which wraps to 0 (Sunday), and i=7
					// gives 13, which wraps to 6 (Saturday). Days not in the server's list are
					// skipped.
					var dayList = new List<DayOfWeek>();
					for (var i = 1; i < 8; i++)
					{
						var currItem = i + (int) notificationsResult.Data.WeekEndingDate;
						if (currItem > 6)
						{
							currItem -= 7;
						}

						if (notificationsResult.Data.NotificationSettings.NotificationDays.Contains((DayOfWeek) currItem))
						{
							dayList.Add((DayOfWeek) currItem);
						}
					}

					// Both properties start as the same list, so no day change is detected until
					// NotificationDays is replaced.
					PrevNotificationDays = dayList;
					NotificationDays = dayList;

					var preferredMethods = new Dictionary<long, string>();
					MethodNames.ForEach(x =>
					{
						if (notificationsResult.Data.AvailablePreferredMethods.Contains(x.Item1))
						{
							preferredMethods.Add((long) x.Item1, x.Item2);
						}
					});
					PreferredMethodViewModel.Buttons = preferredMethods;

					// With None, the selected button is left as it was.
					if (notificationsResult.Data.NotificationSettings.PreferredMethod != NotificationMethod.None)
					{
						PreferredMethodViewModel.SelectedButton = (long) notificationsResult.Data.NotificationSettings.PreferredMethod;
					}

					OptOutOfNotificationAllowed = notificationsResult.Data.OptOutOfNotificationAllowed;
					IsChanged = notificationsResult.Data.IsSaveNecessary;
				}

				UpdateStatus(notificationsResult.Data.NotificationSettings.PreferredMethod);
			}
			else
			{
				await BaseApp.ShowError(notificationsResult).ConfigureAwait(false);
			}

			// This completes a method choice deferred by ChangePreferredMode or
			// EnsureNotificationEnabled. The method is selected only if its prerequisite now
			// holds: system notifications on for App, an email for Email, or a valid phone number
			// for Text.
			if (ExpectedMethod != NotificationMethod.None)
			{
				if (ExpectedMethod == NotificationMethod.App)
				{
					if(NotificationService.GetSettings().IsEnabled == true)
					{
						PreferredMethodViewModel.SelectedButton = (long) NotificationMethod.App;
						UpdateStatus(ExpectedMethod);
						IsChanged = true;
					}
				}
				else
                {
					if((ExpectedMethod == NotificationMethod.Email && !string.IsNullOrEmpty(Email)) ||
                      (ExpectedMethod == NotificationMethod.Text && !string.IsNullOrEmpty(PhoneNumber) && IsPhoneValid))
                    {
						PreferredMethodViewModel.SelectedButton = (long) ExpectedMethod;
						UpdateStatus(ExpectedMethod);
						IsChanged = true;
                    }
                }

				ExpectedMethod = NotificationMethod.None;
			}

			// This builds the summary for the days row: all 7 days shows "every day", none shows
			// "never", and otherwise it shows culture abbreviations joined by commas, such as
			// "Mon,Wed" in English.
			if (NotificationDays != null)
			{
				if (NotificationDays.Count() == 7)
				{
					NotidficationDaysViewModel.Text = NordaTia.Resources.Multilingual.Labels.EveryDay;
				}
				else if (NotificationDays.Count() == 0)
				{
					NotidficationDaysViewModel.Text = NordaTia.Resources.Multilingual.Labels.Never;
				}
				else
				{
					NotidficationDaysViewModel.Text = string.Join(",", NotificationDays.Select(x => CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(x)));
				}
			}

			// This is raised explicitly, since loading sets several inputs of the computed
			// property without notifying it.
			OnPropertyChanged(nameof(IsSaveButtonEnabled));
		}

		/// <summary>
		/// The rows follow the receive toggle, and the time rows also need do-not-disturb on. The
		/// status message is recomputed, because UpdateStatus clears it when notifications are off.
		/// </summary>
		private void UpdateReceiveState()
		{
			NotidficationDaysViewModel.IsEnabled = ReceiveNotificationViewModel.IsToggled;
			DoNotDisturbViewModel.IsEnabled = ReceiveNotificationViewModel.IsToggled;
			PreferredMethodViewModel.IsEnabled = ReceiveNotificationViewModel.IsToggled;
			FromTimeViewModel.IsEnabled = ReceiveNotificationViewModel.IsToggled && DoNotDisturbViewModel.IsToggled;
			ToTimeViewModel.IsEnabled = ReceiveNotificationViewModel.IsToggled && DoNotDisturbViewModel.IsToggled;
			UpdateStatus((NotificationMethod) PreferredMethodViewModel.SelectedButton);
			IsChanged = true;
		}

		/// <summary>
		/// This only follows the do-not-disturb toggle and does not look at the receive toggle.
		/// </summary>
		private void UpdateDoNotDisturbState()
		{
			FromTimeViewModel.IsEnabled = DoNotDisturbViewModel.IsToggled;
			ToTimeViewModel.IsEnabled = DoNotDisturbViewModel.IsToggled;
			IsChanged = true;
		}

		/// <summary>
		/// Keeps at most one time row selected. Selecting one deselects the other and records its
		/// index, and deselecting sets the index to 0.
		/// </summary>
		private void UselectAction(RowTimeViewModel currentViewModel)
		{
			if (currentViewModel.IsSelected)
			{
				if (currentViewModel == FromTimeViewModel)
				{
					ToTimeViewModel.IsSelected = false;
					SelectedTimeIndex = 1;
				}
				else
				{
					FromTimeViewModel.IsSelected = false;
					SelectedTimeIndex = 2;
				}
			}
			else
			{
				SelectedTimeIndex = 0;
			}
		}

		/// <summary>
		/// Equal From and To times are an error. The message goes on the row just edited and the
		/// other row is cleared, so only one row shows it. The save button state is refreshed
		/// because equal times disable saving when do-not-disturb is on.
		/// </summary>
		private void CheckTime(bool changeOnFromTime)
		{
			IsChanged = true;

			var error = FromTimeViewModel.Time == ToTimeViewModel.Time ? NordaTia.Resources.Multilingual.Labels.InvalidTimeError : string.Empty;

			if (changeOnFromTime)
			{
				FromTimeViewModel.Error = error;
				ToTimeViewModel.Error = string.Empty;
			}
			else
			{
				FromTimeViewModel.Error = string.Empty;
				ToTimeViewModel.Error = error;
			}

			OnPropertyChanged(nameof(IsSaveButtonEnabled));
		}

		/// <summary>
		/// The param from the buttons command must be a boxed long. If the chosen method's
		/// prerequisite is missing, it records ExpectedMethod and opens the page that supplies it,
		/// leaving the current selection unchanged. PopulateDataAsync applies the choice on return.
		/// </summary>
		private async void ChangePreferredMode(long method)
		{
			var oldMethod = (NotificationMethod) PreferredMethodViewModel.SelectedButton;
			var newMethod = (NotificationMethod) method;

			if (newMethod == NotificationMethod.Text)
			{
				if (string.IsNullOrEmpty(PhoneNumber) || !IsPhoneValid)
				{
					ExpectedMethod = NotificationMethod.Text;
					await Nav.Instance.Push(() => new PhonePage(true, LoginMethod.Unknown)).ConfigureAwait(false);
					return;
				}

				UpdateStatus(newMethod);
			}
			else if (newMethod == NotificationMethod.App)
			{
				// A false result leaves the selection unchanged, even if the user went to the
				// system settings.
				var enableResult = await EnsureNotificationEnabled().ConfigureAwait(false);
				if (!enableResult)
				{
					return;
				}
			}
			else if (newMethod == NotificationMethod.Email)
			{
				if (string.IsNullOrEmpty(Email))
				{
					ExpectedMethod = NotificationMethod.Email;
					await Nav.Instance.Push(() => new EmailPage(false)).ConfigureAwait(false);
					return;
				}

				UpdateStatus(newMethod);
			}

			// Reaching this point with App means system notifications are enabled, so there is no
			// warning to show.
			if (newMethod == NotificationMethod.App)
			{
				Status = null;
			}

			PreferredMethodViewModel.SelectedButton = (long) newMethod;

			// This can only set IsChanged, never clear it. Reselecting the current method keeps
			// any earlier change.
			IsChanged = newMethod != oldMethod || IsChanged;
		}

		/// <summary>
		/// Status holds a warning, or null when none is needed. Methods without a case, such as
		/// None, leave Status unchanged.
		/// </summary>
		private void UpdateStatus(NotificationMethod method)
		{
			if (ReceiveNotificationViewModel.IsToggled)
			{
				switch (method)
				{
					case NotificationMethod.App:

						// A null IsEnabled counts as enabled here, so no warning is shown.
						// EnsureNotificationEnabled treats null as not enabled.
						Status = NotificationService.GetSettings().IsEnabled != false ? null : NordaTia.Resources.Multilingual.Labels.EnableNotificationsForApp;
						break;
					case NotificationMethod.Email:
						Status = IsEmailVerified ? null : NordaTia.Resources.Multilingual.Labels.VerifyEmailForNotifications;
						break;
					case NotificationMethod.Text:
						// No warning is shown when the phone number is invalid, only when a valid
						// number is still unverified.
						Status = IsPhoneVerified || !IsPhoneValid ? null : NordaTia.Resources.Multilingual.Labels.VerifyPhoneForNotifications;
						break;
				}
			}
			else
			{
				Status = null;
			}
		}

		/// <summary>
		/// Returns true only when system notifications report enabled. Otherwise it offers to open
		/// the system settings and returns false either way. The caller picks up the result later
		/// through ExpectedMethod when the page is populated again.
		/// </summary>
		private async Task<bool> EnsureNotificationEnabled(bool needCallSaveAfterPopulate = false)
		{
			var settings = NotificationService.GetSettings();

			if (settings.IsEnabled != true)
			{
				var needEnableNotifications = false;
				await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
				{
					needEnableNotifications = await BaseApp.NavPage.DisplayAlert(
						NordaTia.Resources.Multilingual.Labels.NotificationDisabledTitle,
						NordaTia.Resources.Multilingual.Labels.NotificationDisabledText,
						NordaTia.Resources.Multilingual.Labels.Settings,
						CommonLabels.Cancel).ConfigureAwait(false);
				}).ConfigureAwait(false);

				if (needEnableNotifications)
				{
					ExpectedMethod = NotificationMethod.App;

					_needCallSaveAfterPopulate = needCallSaveAfterPopulate;

					NotificationService.OpenSystemSettings();
				}

				return false;
			}

			return true;
		}

		#endregion
	}
}
