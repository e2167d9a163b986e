/*
 * Edits the user's security settings: the login method and two security questions with their
 * answers. It also shows the birthdate and a change-password row. On first load it fetches the
 * stored settings and fills the row view models. The chosen questions and login method are read
 * back from ProfileService on each later PopulateDataAsync and compared with what is displayed; a
 * new question clears its answer. IsChanged gates the unsaved-changes prompt in Back, and together
 * with both answers' validity it gates Save. Save sends everything in one request.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Models.Profile;
using NordaTia.Pages.ChangePassword;
using NordaTia.Pages.MyProfile;
using NordaTia.Pages.SecuritySettings;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;

namespace NordaTia.ViewModels.SecuritySettings
{
	[AnalyticsPage("Security")]
	public class SecuritySettingsViewModel : BaseNavigationPageViewModel
	{
		#region Static
		/// <summary>
		/// Shown once as a toast on the next PopulateDataAsync and then cleared.
		/// </summary>
		public static string ToastMessage { get; set; }
		#endregion

		private bool _isChanged;

		private ICommand _changePasswordCommand;
		private LoginMethod _loginMethod;

		/// <summary>
		/// When true, the next populate skips both the fetch and the change comparison, then resets
		/// the flag itself.
		/// </summary>
		public bool IsRestoring { get; set; }

		public bool IsChanged
		{
			get { return _isChanged; }
			set 
			{
				if (SetProperty(ref _isChanged, value))
				{
					OnPropertyChanged(nameof(IsSaveButtonEnabled));
				}
			}
		}
		/// <summary>
		/// In this class these flags only choose which analytics events Save sends.
		/// </summary>
		public bool IsAnswerChanged { get; set; }
		public bool IsQuestionChanged { get; set; }

		/// <summary>
		/// Recomputed on each read. IsChanged, OnItemPropertyChanged and PopulateDataAsync raise
		/// its notification.
		/// </summary>
		public bool IsSaveButtonEnabled { get { return IsChanged && Answer1ViewModel.IsValid && Answer2ViewModel.IsValid; } }

		public LoginMethod LoginMethod 
		{ 
			get { return _loginMethod; } 
			set
			{
				// Any real change updates the row text and marks the page changed, including the
				// assignment made during first load, which is why PopulateDataAsync resets
				// IsChanged afterwards.
				if (SetProperty(ref _loginMethod, value))
				{
					LoginMethodViewModel.Text = value.GetName();
					IsChanged = true;
				}
			}
		}

		public ICommand ChangePasswordCommand
		{
			get
			{
				return _changePasswordCommand ?? (_changePasswordCommand = new ThreadSafeCommand(async () =>
				{
					AnalyticsService.TrackEvent(new ButtonPressedEvent("ChangePassword"));

					await Nav.Instance.Push(() => new ChangePasswordPage()).ConfigureAwait(false);
				}));
			}
		}

		private ProfileService ProfileService { get; } = IoC.Container.Resolve<ProfileService>();

        public RowOptionViewModel LoginMethodViewModel { get; } = new RowOptionViewModel
        {
            LabelText = Labels.LoginMethod
        };

        public RowTextInputModel Answer1ViewModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.Answer,
            Placeholder = Labels.AnswerPlaceholder,
			MaxLength = 40
        };

        public RowTextInputModel Answer2ViewModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.Answer,
            Placeholder = Labels.AnswerPlaceholder,
			MaxLength = 40
        };

        public RowTextViewModel BirthdateViewModel { get; } = new RowTextViewModel
        {
            LabelText = Labels.Birthdate
        };

        public RowOptionViewModel Question1ViewModel { get; } = new RowOptionViewModel();
        public RowOptionViewModel Question2ViewModel { get; } = new RowOptionViewModel();

		public RowOptionViewModel ChangePasswordViewModel { get; } = new RowOptionViewModel
		{
			Text = Labels.ChangePassword
		};

		/// <summary>
		/// Only pushes a picker page. The selection is read back through
		/// ProfileService.GetSelectedSecurityQuestion in PopulateDataAsync, not returned here.
		/// </summary>
		public ICommand ChangeQuestion1Command { get; } = new ThreadSafeCommand(async () =>
		{
			await Nav.Instance.Push(() => new BaseSelectPage<SecurityQuestionViewModel>()).ConfigureAwait(false);
		});

		public ICommand ChangeQuestion2Command { get; } = new ThreadSafeCommand(async () =>
		{
			await Nav.Instance.Push(() => new BaseSelectPage<SecondSecurityQuestionViewModel>()).ConfigureAwait(false);
		});

        public SecuritySettingsViewModel()
        {
            PageTitle = Labels.Security;
            IsCancelOnBackButton = true;

			LoginMethodViewModel.ChangeOptionCommand = new ThreadSafeCommand(async () =>
			{
				await Nav.Instance.Push(() => new LoginMethodPage()).ConfigureAwait(false);
			});

            Question1ViewModel.ChangeOptionCommand = ChangeQuestion1Command;
            // Both answers share the same required-field validator and change handler.
            Answer1ViewModel.ValidationHandler = TextFieldValidator;
            Answer1ViewModel.PropertyChanged += OnItemPropertyChanged;

            Question2ViewModel.ChangeOptionCommand = ChangeQuestion2Command;
            Answer2ViewModel.ValidationHandler = TextFieldValidator;
            Answer2ViewModel.PropertyChanged += OnItemPropertyChanged;

			ChangePasswordViewModel.ChangeOptionCommand = ChangePasswordCommand;
        }

		/// <summary>
		/// The method is async void because it overrides a void Back. With unsaved changes, a
		/// main-thread alert decides whether to leave; without changes it leaves at once.
		/// </summary>
		public async override void Back()
		{
			var ok = true;

			if (IsChanged)
			{
				await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
				{
					ok = await BaseApp.NavPage.DisplayAlert(Labels.UnsavedChangesTitle,
															Labels.UnsavedChangesText,
															CommonLabels.Yes,
															CommonLabels.No)
						.ConfigureAwait(false);
				}).ConfigureAwait(false);
			}

			if (ok)
			{
				base.Back();
			}
		}
		
        public async override Task Save(object arg)
        {
			IsLoading = true;

            // The questions come from ProfileService's current selection, not from the row texts.
            var request = new SecuritySettingsModel
            {
                SecurityQuestion1 = ProfileService.GetSelectedSecurityQuestion(1),
                SecurityQuestion2 = ProfileService.GetSelectedSecurityQuestion(2),
                SecurityQuestionAnswer1 = Answer1ViewModel.Text,
                SecurityQuestionAnswer2 = Answer2ViewModel.Text,
				LoginMethod = LoginMethod
            };

			var result = await ProfileService.SaveSecuritySettingsAsync(request).ConfigureAwait(false);

			if (result.Success)
			{
				if (IsAnswerChanged)
				{
					AnalyticsService.TrackEvent(new SaveChangeEvent("SecurityQuestionAnswer"));
				}
				if (IsQuestionChanged)
				{
					AnalyticsService.TrackEvent(new SaveChangeEvent("SecurityQuestion"));
				}

				MyProfileViewModel.ToastMessage = Labels.ChangesSaved;
				// Calling base.Back bypasses the unsaved-changes prompt in this class's Back.
				base.Back();
			}
			else
			{
				await BaseApp.ShowError(result).ConfigureAwait(false);
			}

			IsLoading = false;
		}

		protected async override Task PopulateDataAsync()
		{
			#region Toast Message
			if (!string.IsNullOrEmpty(ToastMessage))
			{
				Common.UI.CustomControls.ToastView.ShowToast(ToastMessage, AppResources.Styles.ToastViewStyle);
				ToastMessage = null;
			}
			#endregion

			#region Data Preparing
			// Only the first load fetches, and only when not restoring.
			if (IsFirstLoad && !IsRestoring)
			{
				var result = await ProfileService.GetSecuritySettingsAsync().ConfigureAwait(false);

				if (result.Success)
				{
					LoginMethod = ProfileService.GetLoginMethod();
					BirthdateViewModel.Text = result.Data.Birthdate?.ToString("d");
					Answer1ViewModel.Text = result.Data.SecuritySettings.SecurityQuestionAnswer1;
					Answer2ViewModel.Text = result.Data.SecuritySettings.SecurityQuestionAnswer2;

					// Filling LoginMethod and the answers above triggered the change handlers, so
					// all flags are reset to a clean state.
					IsChanged = false;
					IsAnswerChanged = false;
					IsQuestionChanged = false;
				}
				else
				{
					await BaseApp.ShowError(result).ConfigureAwait(false);
				}
			}

            bool isChanged = IsChanged;
			var oldQuestion = ProfileService.GetSelectedSecurityQuestion(1).Text;
			var oldQuestion2 = ProfileService.GetSelectedSecurityQuestion(2).Text;

			// On first load or restore, the rows simply take the stored selection. Otherwise a
			// selection that differs from the row text means a new question was picked, so its
			// answer is cleared and revalidated, making the empty answer show as required.
			if (IsFirstLoad || IsRestoring)
			{
                IsChanged = isChanged;
			    IsRestoring = false;
			}
			else
			{
				if (oldQuestion != Question1ViewModel.Text)
				{
					IsQuestionChanged = true;
					Answer1ViewModel.Text = string.Empty;
					Answer1ViewModel.Validate();
				}
				if (oldQuestion2 != Question2ViewModel.Text)
				{
					IsQuestionChanged = true;
					Answer2ViewModel.Text = string.Empty;
					Answer2ViewModel.Validate();
				}
				// If another page changed the login method, the LoginMethod setter marks the page
				// changed.
				LoginMethod = ProfileService.GetLoginMethod();
			}
			// Set after the comparison above, so the next populate compares against the selection
			// shown now.
			Question1ViewModel.Text = oldQuestion;
			Question2ViewModel.Text = oldQuestion2;

		    OnPropertyChanged(nameof(IsSaveButtonEnabled));
            #endregion
		}

		#region Private methods
		/// <summary>
		/// Any property change from an answer row sets IsAnswerChanged, but only a Text change sets
		/// IsChanged. The Save state is announced in either case.
		/// </summary>
		private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (sender == Answer1ViewModel || sender == Answer2ViewModel)
			{
				IsAnswerChanged = true;
			}
			if (e.PropertyName == "Text")
			{
				IsChanged = true;
			}
			OnPropertyChanged(nameof(IsSaveButtonEnabled));
		}
		/// <summary>
		/// Returns null when the text is valid and an error message when it is empty.
		/// </summary>
		private string TextFieldValidator(string text)
		{
            if (!string.IsNullOrEmpty(text))
            {
				return null;
			}
			return CommonLabels.FieldRequiredError;
		}
		#endregion
	}
}
