/*
 * Drives the phone verification screen through its bindable properties. On first load,
 * PopulateDataAsync asks ProfileService for the current verification state. Save then resends a
 * code, submits the typed code, or goes back. BottomButtonText also works as the mode marker: Save
 * and IsBottomButtonEnabled branch on whether it equals Labels.Verify or Labels.Resend.
 * IsCancelButtonVisible decides whether Save calls the server at all, and it is cleared once a
 * final result is shown. ResendCommand restarts the flow by setting IsFirstLoad and calling
 * PopulateData again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;

namespace NordaTia.ViewModels.PhoneVerification
{
	[AnalyticsPage("PhoneVerification")]
	public class PhoneVerificationViewModel : BaseNavigationPageViewModel
	{
		#region Private fields
		/// <summary>
		/// Starts true so the bottom labels show before any data arrives; the public getter still
		/// hides them while a result is shown.
		/// </summary>
		private bool _isBottomLabelsVisible = true;

		private bool _isResultVisible;
		private bool _isCancelButtonVisible;
		private bool _success;
		private bool _isChangesSavedVisible;
		private bool _isResendButtonVisible;

		private string _bottomButtonText;
		private string _topStatusText;
		private string _bottomStatusText;
		private string _error;
		private string _code;

		private ICommand _resendCommand;
		#endregion
		#region Computed
		/// <summary>
		/// Resolved from the IoC container on each read; it is static, so it is shared by all
		/// instances.
		/// </summary>
		private static ProfileService ProfileService
        {
            get { return IoC.Container.Resolve<ProfileService>(); }
        }

        /// <summary>
        /// In Verify mode the button needs exactly four characters and no Error. For example, Code
        /// "123" gives false, while "1234" with an empty Error gives true. In the Ok or Resend
        /// modes it is always enabled. Because the value is computed, the Error and Code setters
        /// and the ends of Save and PopulateDataAsync raise its notification by hand.
        /// </summary>
        public bool IsBottomButtonEnabled
		{
			get
			{
				return BottomButtonText != Labels.Verify ||
							(string.IsNullOrEmpty(Error) && Code?.Length == 4);
			}
		}
		#endregion
		#region Bindable
		public bool IsChangesSavedVisible
		{
			get { return _isChangesSavedVisible; }
			set { SetProperty(ref _isChangesSavedVisible, value); }
		}
		public bool IsResultVisible
		{
			get { return _isResultVisible; }
			set
			{
				// Showing a result also hides the bottom labels, so the dependent property is
				// announced too.
				if (SetProperty(ref _isResultVisible, value))
				{
					OnPropertyChanged(nameof(IsBottomLabelsVisible));
				}
			}
		}

		public bool IsBottomLabelsVisible
		{
			// The visibility seen by the view combines the stored flag with IsResultVisible; the
			// setter only stores the flag.
			get { return _isBottomLabelsVisible && !IsResultVisible;  }
			set { SetProperty(ref _isBottomLabelsVisible, value); }
		}

		public string TopStatusText
		{
			get { return _topStatusText; }
			set { SetProperty(ref _topStatusText, value); }
		}
		public string BottomStatusText
		{
			get { return _bottomStatusText; }
			set { SetProperty(ref _bottomStatusText, value); }
		}
		public string BottomButtonText
		{
			get { return _bottomButtonText; }
			set { SetProperty(ref _bottomButtonText, value); }
		}
		public bool IsCancelButtonVisible
		{
			get { return _isCancelButtonVisible; }
			set { SetProperty(ref _isCancelButtonVisible, value); }
		}
		public bool Success
		{
			get { return _success; }
			set
			{
				// ResultImage is derived from Success, so it is refreshed whenever Success
				// actually changes.
				if (SetProperty(ref _success, value))
				{
					OnPropertyChanged(nameof(ResultImage));
				}
			}
		}
		public bool IsResendButtonVisible
		{
			get { return _isResendButtonVisible; }
			set { SetProperty(ref _isResendButtonVisible, value); }
		}

		public ImageSource ResultImage
		{
			get
			{
				// Builds a new ImageSource from a named file on every read.
				return ImageSource.FromFile(Success ? "success" : "failed");
			}
		}

		public string Error
		{
			get { return _error; }
			set
			{
				if (SetProperty(ref _error, value))
				{
					OnPropertyChanged(nameof(IsBottomButtonEnabled));
				}
			}
		}
		public string Code
		{
			get { return _code; }
			set
			{
				if (SetProperty(ref _code, value))
				{
					OnPropertyChanged(nameof(IsBottomButtonEnabled));
					// An empty code, as set after a server failure, leaves Error in place so the
					// failure message stays visible. Typing any code clears the message.
					if (string.IsNullOrEmpty(value))
					{
						return;
					}
					Error = string.Empty;
				}
			}
		}
		#endregion

		public ICommand ResendCommand
		{
			get
			{
				// Created once and cached. It requests a new code and then reruns PopulateData
				// with IsFirstLoad set, so the screen is rebuilt in Verify mode from the server
				// state.
				return _resendCommand ?? (_resendCommand = new ThreadSafeCommand(async () =>
				{
					AnalyticsService.TrackEvent(new PhoneVerificationEvent(PhoneVerificationEvent.Status.Resend));
					IsLoading = true;
					await ProfileService.RequestAccountVerificationAsync().ConfigureAwait(false);
					IsFirstLoad = true;
					PopulateData();
				}));
			}
		}

		public PhoneVerificationViewModel()
		{
			PageTitle = Labels.PhoneVerification;
			IsCancelOnBackButton = true;
		}

		#region Overridden methods
		public async override Task Save(object arg)
		{
			// A hidden cancel button means a final result is on screen, so pressing the bottom
			// button only leaves the page.
			if (IsCancelButtonVisible)
			{
				// Resend mode is set after the attempt limit with a zero wait. In that mode the
				// button delegates to ResendCommand instead of verifying.
				if (BottomButtonText == Labels.Resend)
				{
					ResendCommand?.Execute(null);
					return;
				}
				IsLoading = true;
				var result = await ProfileService.VerifyPhoneAsync(Code).ConfigureAwait(false);

				// Server code 211 takes the same path as success. The phone number for the message
				// then comes from the first error data parameter instead of result.Data.
				if (result.Success || result.Error.ServerErrorCode == 211)
				{
					AnalyticsService.TrackEvent(new PhoneVerificationEvent(result.Success ?
																		   PhoneVerificationEvent.Status.Success :
																		   PhoneVerificationEvent.Status.SuccessAlreadyVerified));

					Success = true;
					IsResultVisible = true;
					TopStatusText = string.Format(Labels.PhoneVerified, result.Success ? result.Data : result.Error.DataParamValueList.FirstOrDefault());
					BottomButtonText = CommonLabels.Ok;
					IsChangesSavedVisible = false;
					// Hiding cancel sends the next Save into its go-back branch.
					IsCancelButtonVisible = false;
					IsResendButtonVisible = false;
				}
				else
				{
					if (result.Error.IsServerInternal)
					{
						// Server-side failures wipe the typed code. Because the new value is
						// empty, the Code setter keeps any Error set below.
						Code = string.Empty;
						switch (result.Error.ServerErrorCode)
						{
							case 213:
								AnalyticsService.TrackEvent(new PhoneVerificationEvent(PhoneVerificationEvent.Status.FailedAttemptsLimit));

								Success = false;
								IsResultVisible = true;
								IsResendButtonVisible = false;
								IsChangesSavedVisible = false;
								// The first data parameter is a wait value. Above 1 it is
								// formatted into LimitWait, for example 5 gives LimitWait with 5.
								// Exactly 1 shows LimitWaitLessMinute. Zero or less switches the
								// button to Resend and keeps cancel visible, so the next Save
								// resends.
								var time = Convert.ToInt32(result.Error.DataParamValueList[0]);
								if (time > 0)
								{
									TopStatusText = time > 1 ? string.Format(Labels.LimitWait, time) :
										Labels.LimitWaitLessMinute;
									BottomButtonText = CommonLabels.Ok;
									IsCancelButtonVisible = false;
								}
								else
								{
									TopStatusText = Labels.LimitResend;
									BottomButtonText = Labels.Resend;
								}
								break;
							case 214:
								AnalyticsService.TrackEvent(new PhoneVerificationEvent(PhoneVerificationEvent.Status.FailedInvalid));

								Error = Labels.InvalidCodeError;
								break;
							case 215:
								AnalyticsService.TrackEvent(new PhoneVerificationEvent(PhoneVerificationEvent.Status.FailedExpired));

								// Shows the server's own message, clears the bottom status and
								// offers the resend button in place of the bottom labels.
								Error = result.Error.Message;
								BottomStatusText = null;
								IsResendButtonVisible = true;
								IsBottomLabelsVisible = false;
								break;
						}
					}
					else
					{
						// Failures that are not server-internal go to the app's generic error
						// display.
						await BaseApp.ShowError(result).ConfigureAwait(false);
					}
				}
									 
				// Code and BottomButtonText may have changed above, and the BottomButtonText
				// setter does not announce the enabled state, so it is announced here.
				OnPropertyChanged(nameof(IsBottomButtonEnabled));
				IsLoading = false;
			} 
			else
			{
				Back();
			}
		}

		protected async override Task PopulateDataAsync()
		{
			// Reset on every populate, which undoes the hiding done by the 215 branch of Save.
			IsBottomLabelsVisible = true;
			if (IsFirstLoad)
			{
				var result = await ProfileService.ValidateVerificationAsync().ConfigureAwait(false);
				// Every first load returns to Verify mode with an empty code before the result is
				// examined.
				BottomButtonText = Labels.Verify;
				IsCancelButtonVisible = true;
				IsResultVisible = false;
				Code = string.Empty;

				if (result.Success)
				{
					TopStatusText = string.Format(Labels.VerificationCodeSuccessSent, 
												  result.Data.PhoneNumber);
					BottomStatusText = string.Empty;
					IsResendButtonVisible = true;
				}
				else
				{
					IsResendButtonVisible = false;
					// For code 212, index 0 of the data parameters fills the same phone-number
					// slot as the success case and index 1 is a wait. A wait above 1 is formatted
					// into WaitBeforeRequestingCodeError; otherwise CodeAlreadySent is shown.
					if (result.Error.ServerErrorCode == 212)
					{
						var timeWait = Convert.ToInt32(result.Error.DataParamValueList[1]);
						TopStatusText = string.Format(Labels.VerificationCodeSuccessSent,
													  result.Error.DataParamValueList[0]); 
						
						if (timeWait > 1)
						{
							BottomStatusText = string.Format(Labels.WaitBeforeRequestingCodeError, timeWait);
						}
						else
						{
							BottomStatusText = Labels.CodeAlreadySent;
						}
					}
					else if (result.Error.ServerErrorCode == 211)
					{
						// Code 211 goes to ProfileHelper's alert instead of the generic error
						// display.
						await ProfileHelper.ShowAlert(result).ConfigureAwait(false);
					}
					else
					{
						await BaseApp.ShowError(result).ConfigureAwait(false);
					}
				}
				// BottomButtonText and Code were reset above, so the enabled state is announced
				// again.
				OnPropertyChanged(nameof(IsBottomButtonEnabled));
			}
		}
		#endregion
	}
}
