/*
 * Page model for the server-URL screen. PopulateData loads the current server URL into the form
 * and keeps it as the placeholder. Save validates and normalizes the entered value, then stores it
 * through the settings service and navigates back. Other pages can set the static flag to make the
 * form show a required-field error once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Common.Analytics;
using Common.Api.Abstract;
using Common.Enums;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Resources.Multilingual;
using Common.ViewModels;
using Xamarin.Forms;

namespace Common.UI.ViewModels.HostName
{
	/// <inheritdoc />
	[AnalyticsPage("HostName")]
	public class HostNameViewModel : BasePageViewModel
	{
		/// <summary>
		/// Consumed and reset in PopulateData, so the error shows only on the next load.
		/// </summary>
		public static bool IsNeedShowError { get; set; }

		private const char Slash = '/';
		private const char Space = ' ';

		/// <summary>
		/// Used to accept only schemes with a key here, that is http and https.
		/// </summary>
		private static readonly Dictionary<string, string> Protocols = new Dictionary<string, string> { { Uri.UriSchemeHttp, "http://" }, { Uri.UriSchemeHttps, "https://" } };

		private HostNameFormViewModel _hostNameFormViewModel;

		public ImageSource LogoImage => ImageSourceHelper.GetImageSource("logo_icon", string.Empty);

		public HostNameFormViewModel HostNameFormViewModel
		{
			get => _hostNameFormViewModel;
			set
			{
				_hostNameFormViewModel = value;
				if (_hostNameFormViewModel != null)
				{
					// Routes the form's buttons to this page's save and back behaviour.
					_hostNameFormViewModel.SaveCommand = SaveCommand;
					_hostNameFormViewModel.CancelCommand = BackCommand;
				}
			}
		}

		private ISettingsService SettingsService => IoC.Container.Resolve<ISettingsService>();

		public override async Task Save(object arg)
		{
			// Nothing is stored on failure, but base.Save runs in both cases.
			if (ValidateHostUrl())
			{
				SettingsService.SetServerUrl(HostNameFormViewModel.HostName);
				Back();
			}
			await base.Save(arg).ConfigureAwait(false);
		}

		public override void PopulateData()
		{
			HostNameFormViewModel.SetHostName(BaseApiService.ServerUrl);
			// Keeps the loaded URL so an empty field can fall back to it on save.
			HostNameFormViewModel.HostNamePlaceholder = HostNameFormViewModel.HostName;
			if (IsNeedShowError)
			{
				HostNameFormViewModel.HostNameError = CommonLabels.FieldRequiredError;
				IsNeedShowError = false;
			}

			IsFirstLoad = false;
		}

		public bool ValidateHostUrl()
		{
			if (!string.IsNullOrEmpty(HostNameFormViewModel.HostName))
			{
				var isValid = Uri.TryCreate(HostNameFormViewModel.HostName, UriKind.Absolute, out var validatedUri) && Protocols.ContainsKey(validatedUri.Scheme);
				if (!isValid)
				{
					isValid = Uri.TryCreate(Protocols[Uri.UriSchemeHttp] + HostNameFormViewModel.HostName, UriKind.Absolute, out validatedUri) && Protocols.ContainsKey(validatedUri.Scheme);
					if (isValid)
					{
						HostNameFormViewModel.HostName = Protocols[Uri.UriSchemeHttps] + HostNameFormViewModel.HostName;
					}
				}

				if (isValid)
				{
					HostNameFormViewModel.HostName = HostNameFormViewModel.HostName.Trim(Space).TrimEnd(Slash);
				}
				else
				{
					HostNameFormViewModel.HostNameError = BaseAppSettings.Instance.ApplicationType == ApplicationType.SyroFen
						? CommonLabels.InvalidSyrofenUrlMessage
						: CommonLabels.InvalidHostUrlMessage;
				}

				return isValid;
			}

			// An empty field falls back to the placeholder without checking its format.
			if (!string.IsNullOrEmpty(HostNameFormViewModel.HostNamePlaceholder))
			{
				HostNameFormViewModel.HostName = HostNameFormViewModel.HostNamePlaceholder;
				return true;
			}

			// Both empty: returns false and sets no error.
			return false;
		}
	}
}
