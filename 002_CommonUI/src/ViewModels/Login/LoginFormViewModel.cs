using System.Windows.Input;
using Autofac;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Common.ViewModels;

namespace Common.UI.ViewModels.Login
{
	/// <inheritdoc />
	public class LoginFormViewModel : BaseViewModel
	{
		private string _usernameError;
		private string _username;
		private string _password;
		private string _hint;
		private bool _rememberMe;
		private bool _isLoading;
		private bool _isHintVisible;
		private ICommand _loginCommand;
		private ICommand _showHintCommand;

		public string UsernameError
		{
			get => _usernameError;
			set => SetProperty(ref _usernameError, value);
		}

		/// <summary>
		/// Gets or sets user name.
		/// </summary>
		/// <value>User name.</value>
		public string Username
		{
			get => _username;
			set
			{
				if (SetProperty(ref _username, value))
				{
					// Any edit of the username clears the error shown for wrong credentials.
					UsernameError = string.Empty;
					OnPropertyChanged(nameof(IsLoginButtonEnabled));
				}
			}
		}

		/// <summary>
		/// Gets or sets password.
		/// </summary>
		/// <value>Password.</value>
		public string Password
		{
			get => _password;
			set
			{
				if (SetProperty(ref _password, value))
				{
					// Clearing the password, as the failed-login handler does, keeps the error
					// visible; typing a new one hides it.
					if (!string.IsNullOrEmpty(value))
					{
						UsernameError = string.Empty;
					}
					OnPropertyChanged(nameof(IsLoginButtonEnabled));
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="LoginFormViewModel"/> remember me.
		/// </summary>
		/// <value><c>true</c> if remember me; otherwise, <c>false</c>.</value>
		public bool RememberMe
		{
			get => _rememberMe;
			set => SetProperty(ref _rememberMe, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="LoginFormViewModel"/> is loading.
		/// </summary>
		/// <value><c>true</c> if is loading; otherwise, <c>false</c>.</value>
		public bool IsLoading
		{
			get => _isLoading;
			set
			{
				if (SetProperty(ref _isLoading, value))
				{
					OnPropertyChanged(nameof(IsLoginButtonEnabled));
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this
		/// <see cref="LoginFormViewModel"/> is login button enabled.
		/// </summary>
		/// <value><c>true</c> if is login button enabled; otherwise, <c>false</c>.</value>
		public bool IsLoginButtonEnabled => !_isLoading
			&& !string.IsNullOrEmpty(Username)
			&& !string.IsNullOrEmpty(Password);

		/// <summary>
		/// Gets or sets login command.
		/// </summary>
		/// <value>Login command.</value>
		public ICommand LoginCommand
		{
			get => _loginCommand;
			set => SetProperty(ref _loginCommand, value);
		}

		/// <summary>
		/// Gets or sets the hint string.
		/// </summary>
		/// <value>The hint string.</value>
		public string Hint
		{
			get => _hint;
			set
			{
				if (SetProperty(ref _hint, value))
				{
					// The hint icon is shown only when there is hint text to display.
					OnPropertyChanged(nameof(IsHintImageVisible));
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="LoginFormViewModel"/> is visible hint.
		/// </summary>
		/// <value><c>true</c> if is visible hint; otherwise, <c>false</c>.</value>
		public bool IsHintVisible
		{
			get => _isHintVisible;
			set => SetProperty(ref _isHintVisible, value);
		}

		/// <summary>
		/// Gets a value indicating whether this
		/// <see cref="LoginFormViewModel"/> is hint image visible.
		/// </summary>
		/// <value><c>true</c> if is hint image visible; otherwise, <c>false</c>.</value>
		public bool IsHintImageVisible => !string.IsNullOrEmpty(Hint);

		/// <summary>
		/// Gets show hint command.
		/// </summary>
		/// <value>Show hint command.</value>
		public ICommand ShowHintCommand => _showHintCommand
			?? (_showHintCommand = new ThreadSafeCommand(() => IsHintVisible = !IsHintVisible));

		private ILoginService LoginService => IoC.Container.Resolve<ILoginService>();

		/// <inheritdoc />
		public LoginFormViewModel()
		{
			// Starts from the stored user's choice; with no stored user remember-me is off.
			RememberMe = LoginService.CurrentUser?.RememberMe ?? false;
		}
	}
}
