/*
 * Form state for entering the server URL in two modes. In simple mode the user types only a
 * company part, which is wrapped in a fixed prefix and an app-type-dependent postfix to build
 * HostName. In admin mode HostName is typed in full. SetHostName chooses the mode from whether a
 * URL fits that prefix/postfix pattern. Any real change to HostName clears the error and refreshes
 * IsSaveEnabled.
 */
using System;
using System.Windows.Input;
using Common.Enums;
using Common.Infrastructure;
using Common.ViewModels;
using Common.Resources.Multilingual;

namespace Common.UI.ViewModels.HostName
{
	public class HostNameFormViewModel : BaseViewModel
	{
		public const string DefaultPrefix = "https://";
		/// <summary>
		/// Read fresh on every access, so prefix matching follows the current ApplicationType.
		/// </summary>
		public static string DefaultPostfix => $".{(BaseAppSettings.Instance.ApplicationType == ApplicationType.SyroFen ? "alpha-portal" : "beta-portal")}.example";

		private string _hostName;
		private string _hostUrlError;
		private string _hostNamePlaceholder;
		private string _hostNameCompany;
		private bool _isAdminMode;
		private ICommand _saveCommand;
		private ICommand _cancelCommand;
		private ICommand _changeModeCommand;

		public string HostNamePlaceholder
		{
			get { return _hostNamePlaceholder; }
			set
			{
				SetProperty(ref _hostNamePlaceholder, value);
				// The company placeholder is derived from this value, so it must be re-announced
				// too.
				OnPropertyChanged(nameof(HostNameCompanyPlaceholder));
			}
		}

		public string HostName
		{
			get => _hostName;
			set
			{
				// Only an actual change clears the error, so setting an unchanged value keeps an
				// error shown.
				if (SetProperty(ref _hostName, value))
				{
					HostNameError = string.Empty;
					OnPropertyChanged(nameof(IsSaveEnabled));
				}

			}
		}

		public string HostNameError
		{
			get => _hostUrlError;
			set => SetProperty(ref _hostUrlError, value);
		}

		public string HostNameCompany
		{
			get => _hostNameCompany;
			set
			{
				SetProperty(ref _hostNameCompany, value);
				HostName = GetHostName(HostNameCompany);
			}
		}

		public string HostNameCompanyPlaceholder
		{
			get
			{
				// Falls back to the generic label when the placeholder is empty or does not fit
				// the simple-mode pattern.
				return !string.IsNullOrEmpty(HostNamePlaceholder) && IsValidForSimpleMode(HostNamePlaceholder)
					? GetCompanyNamePart(HostNamePlaceholder)
					: CommonLabels.CompanyPlaceholder;
			}
		}

		public bool IsAdminMode
		{
			get => _isAdminMode;
			set
			{
				_isAdminMode = value;
				OnPropertyChanged(nameof(IsAdminMode));
			}
		}

		/// <summary>
		/// An empty field still allows saving when a placeholder exists, because validation can
		/// fall back to it.
		/// </summary>
		public bool IsSaveEnabled => !string.IsNullOrEmpty(HostName) || !string.IsNullOrEmpty(HostNamePlaceholder);

		public ICommand SaveCommand
		{
			get => _saveCommand;
			set => SetProperty(ref _saveCommand, value);
		}

		public ICommand CancelCommand
		{
			get => _cancelCommand;
			set => SetProperty(ref _cancelCommand, value);
		}

		public ICommand ChangeModeCommand => _changeModeCommand ?? (_changeModeCommand = new ThreadSafeCommand(() =>
			{
				// Both fields are cleared so text from one mode does not carry into the other.
				IsAdminMode = !IsAdminMode;
				HostName = string.Empty;
				HostNameCompany = string.Empty;
			}));

		public void SetHostName(string hostName)
		{
			if (IsValidForSimpleMode(hostName))
			{
				IsAdminMode = false;
				HostNameCompany = GetCompanyNamePart(hostName);
			}
			else
			{
				IsAdminMode = true;
				HostName = hostName;
			}
		}

		/// <summary>
		/// Empty or whitespace input counts as simple mode, so SetHostName then shows an empty
		/// company field.
		/// </summary>
		private bool IsValidForSimpleMode(string hostName) =>
			string.IsNullOrWhiteSpace(hostName) || (hostName.StartsWith(DefaultPrefix) && hostName.EndsWith(DefaultPostfix));

		private string GetCompanyNamePart(string hostName) =>
			!string.IsNullOrEmpty(hostName) ? hostName.Replace(DefaultPrefix, string.Empty).Replace(DefaultPostfix, string.Empty) : string.Empty;

		private string GetHostName(string companyName) =>
			!string.IsNullOrWhiteSpace(companyName) ? DefaultPrefix + companyName + DefaultPostfix : string.Empty;
	}
}
