using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common.Analytics;
using Common.Api.Abstract;
using Common.Enums;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.PushNotification;
using Common.Infrastructure.Services.Interfaces;
using Common.UI.ViewModels.HostName;
using Common.UI.ViewModels.SelectLocation;
using Common.ViewModels;
using Common.Models;
using Xamarin.Forms;
using System;

namespace Common.UI.ViewModels.Login
{
	/// <inheritdoc />
	[AnalyticsPage("Login")]
	public class LoginViewModel : BasePageViewModel
	{
		private const string AllRightsReservedSign = "©";
		private const string WrongCredsServerErrorMessage = "Invalid username or password";

		private bool _shouldAutoLogin;

		private ICommand _openHostNamePageCommand;
		private LoginFormViewModel _loginFormViewModel;

		/// <summary>
		/// Gets logo image source.
		/// </summary>
		/// <value>Logo image source.</value>
		public ImageSource LogoImage => ImageSourceHelper.GetImageSource("logo_icon", string.Empty);

		/// <summary>
		/// Gets info bar icon.
		/// </summary>
		/// <value>Info bar icon.</value>
		public ImageSource InfoLabelIcon => ImageSourceHelper.GetImageSource("info_bar_icon", "Login");

		/// <summary>
		/// Gets signature text.
		/// </summary>
		/// <value>Signature text.</value>
		public string SignatureText => $"{AllRightsReservedSign} {DateTime.Now.Year} {Common.Resources.Multilingual.CommonLabels.Signature}";

		/// <summary>
		/// Flag indicates if user is logged in
		/// </summary>
		/// <value>Flag indicates if user is logged in</value>
		public bool IsLoggedIn { get; private set; }

		/// <summary>
		/// Gets open host name page command.
		/// </summary>
		/// <value>Open host name page command.</value>
		public ICommand OpenHostNamePageCommand => _openHostNamePageCommand
			?? (_openHostNamePageCommand = new ThreadSafeCommand(async () =>
			{
				// Keeps the typed credentials when returning from the host name page.
				ShouldResetCredentials = false;
				await BaseApp.PushCommonPage(CommonPageIndex.HostName).ConfigureAwait(false);
			}));

		/// <summary>
		/// Gets or sets login form view model.
		/// </summary>
		/// <value>Login form view model.</value>
		public LoginFormViewModel LoginFormViewModel
		{
			get => _loginFormViewModel;
			set
			{
				_loginFormViewModel = value;
				if (_loginFormViewModel != null)
				{
					_loginFormViewModel.LoginCommand = new ThreadSafeCommand(async () =>
						await StartLoginLogicAsync().ConfigureAwait(false));
					// Hint is read from the virtual property at assignment time; a later override
					// change does not reach an already-set form.
					_loginFormViewModel.Hint = Hint;
				}
			}
		}

		/// <summary>
		/// Flag indicates if username and password needs resettings
		/// </summary>
		/// <value>The reset creds</value>
		public bool ShouldResetCredentials { get; protected set; }

		protected virtual string Hint => string.Empty;

		private bool IsLogInLoading
		{
			set
			{
				if (LoginFormViewModel != null)
				{
					LoginFormViewModel.IsLoading = value;
				}
			}
		}

		protected ILoginService LoginService { get; } = IoC.Container.Resolve<ILoginService>();

		/// <inheritdoc />
		public LoginViewModel()
		{
			ShouldResetCredentials = true;
		}

		/// <inheritdoc />
		public override async void PopulateData()
		{
			// Auto-login resumes only when a login was deferred for a missing server URL and that
			// URL is now set.
			if (_shouldAutoLogin && !string.IsNullOrEmpty(BaseApiService.ServerUrl))
			{
				ShouldResetCredentials = true;
				await StartLoginLogicAsync().ConfigureAwait(false);
			}
			else if (ShouldResetCredentials)
			{
				ShouldResetCredentials = false;
				var user = LoginService.CurrentUser;
				// Credentials are refilled from the stored user only if remember-me is on;
				// otherwise both fields are blanked.
				LoginFormViewModel.Username = LoginFormViewModel.RememberMe 
					? user?.Login
					: string.Empty;
				LoginFormViewModel.Password = LoginFormViewModel.RememberMe 
					? user?.Password
					: string.Empty;
			}
			// Cleared in every branch so a deferred login retries at most once.
			_shouldAutoLogin = false;
		}

		/// <summary>
		/// Make sure host url is entered and open HostNamePage if not.
		/// </summary>
		/// <returns><c>true</c>, if host url was ensured, <c>false</c> otherwise.</returns>
		protected bool EnsureHostUrlEntered()
		{
			if (string.IsNullOrEmpty(BaseApiService.ServerUrl))
			{
				HostNameViewModel.IsNeedShowError = true;
				OpenHostNamePageCommand?.Execute(null);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Logins the async.
		/// </summary>
		/// <returns>Whether login succeeded and whether it is the first login.</returns>
		protected virtual async Task<(bool success, bool isFirstLogin)> LoginAsync()
		{
			// Compared before logging in, because a successful login may replace CurrentUser.
			bool isUserChanged = LoginFormViewModel.Username != LoginService.CurrentUser?.Login;
			ServiceResult<bool> result = await LoginService
				.LoginAsync(LoginFormViewModel.Username, LoginFormViewModel.Password, LoginFormViewModel.RememberMe)
				.ConfigureAwait(false);

			//Cancel all notifications if another user want to log in. Clear all notifications state
			if (result.Success && isUserChanged)
			{
				// Another user's notifications and push state must not carry over to the new
				// session.
				DependencyService.Resolve<INotificationService>().CancelAllNotifications();
				BasePushNotificationManager.ClearState();
			}

			// A generic error dialog is shown only when HandleError did not handle the error
			// itself.
			if (!result.Success && !HandleError(result))
			{
				await BaseApp.ShowError(result).ConfigureAwait(false);
			}

			return (result.Success, result.Data);
		}

		/// <summary>
		/// Things to do after successful auth.
		/// </summary>
		protected virtual async Task FinishLoginAsync(bool isFirstLogin)
		{
			var locationsService = IoC.Container.Resolve<ILocationsService>();
			var location = locationsService.GetCurrentLocation();
			if (location == null)
			{
				// With no stored location the user is sent to pick one, and is counted as logged
				// in once that page is pushed.
				await BaseApp.PushCommonPage(CommonPageIndex.SelectLocationAfterLogin).ConfigureAwait(false);
				IsLoggedIn = true;
				return;
			}

			var result = await SelectLocationViewModel.SelectLocation(location.Id, false).ConfigureAwait(false);
			IsLoggedIn = result;
		}

		/// <summary>
		/// Handles specific errors thrown by back-end. Is usually overriden.
		/// </summary>
		/// <returns>The error.</returns>
		/// <param name="result">Result.</param>
		protected virtual bool HandleError(ServiceResult result)
		{
			var isHandled = false;
			// Exact text match on the server message; any other wording falls through to the
			// generic dialog.
			if (result.Error == WrongCredsServerErrorMessage)
			{
				LoginFormViewModel.UsernameError = Common.Resources.Multilingual.CommonLabels.IncorrectUsernameOrPasswordError;
				LoginFormViewModel.Password = string.Empty;
				isHandled = true;
			}

			return isHandled;
		}

		private async Task StartLoginLogicAsync()
		{
			// Without a server URL the host name page opens and the login is remembered to retry
			// on return.
			if (EnsureHostUrlEntered())
			{
				try
				{
					IsLoading = true;
					// Set before the attempt so the fields reset the next time the page populates.
					ShouldResetCredentials = true;

					var(success, isFirstLogin) = await LoginAsync().ConfigureAwait(false);

					if (success)
					{
						BaseAppSettings.ShouldCheckOsVersion = true;
						await FinishLoginAsync(isFirstLogin).ConfigureAwait(false);
					}
				}
				finally
				{
					// Loading is cleared even if login or the follow-up steps throw.
					IsLoading = false;
				}
			}
			else
			{
				_shouldAutoLogin = true;
			}
		}
	}
}
