/*
 * Login page on BaseLoginPage with a LoginForm and LoginFooter. It requests local storage
 * clearing, shows the logo and shares the form's view model with the page view model. When
 * leaving, it clears the entered credentials if the view model asks for it.
 */
using Common.Enums;
using Common.UI.ViewModels.Login;
using Common.UI.Views.Login;
using Xamarin.Forms;

namespace Common.UI.Pages.Login
{
	public class LoginPage<T> : BaseLoginPage<T, LoginForm, LoginFooter> where T : LoginViewModel, new()
	{
		public LoginPage() : base(false)
		{
			ShouldClearLocalStorage = true;
		}

		protected override void Initialize()
		{
			base.Initialize();
			LogoImage.Source = ViewModel.LogoImage;
		}

		protected override void SetContext()
		{
			base.SetContext();
			ViewModel.LoginFormViewModel = FormView.ViewModel;
		}

		protected override void OnDisappearing()
		{
			if (ViewModel.ShouldResetCredentials)
			{
				// Credentials are reset before base.OnDisappearing runs.
				FormView.ResetCredentials();
			}
			base.OnDisappearing();
		}

		protected override void RebuildLayout(PageOrientation orientation)
		{
			RebuildLayout(orientation, 15, 7, new LoginForm(true) {
				Opacity = 0 }
			);
		}
	}
}
