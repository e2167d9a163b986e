/*
 * Shows a login page built on a shared base login page and adds a row under the login form with
 * "forgot password" and "create account" labels. Initialize builds the labels and the row.
 * AddBindings ties each label's tap to a view model command. SetContext gives the page's view
 * model access to the form's view model. RebuildLayout positions the row relative to the form for
 * the given orientation, except on phones in landscape. Leaving the page can clear the entered
 * credentials.
 */
using Common.Enums;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Pages;
using Common.UI.ViewModels.Login;
using Common.UI.Views.Login;
using NordaTia.Resources;
using NordaTia.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Resources_Multilingual = NordaTia.Resources.Multilingual;

namespace NordaTia.Pages.Login
{
  public class LoginPage : BaseLoginPage<NordaTia.ViewModels.Login.LoginViewModel, LoginForm, LoginFooter>
  {
    /// <summary>
    /// The recognizers are created when the field is initialized, so they already exist when
    /// Initialize adds them to the labels, and they remain the same objects across repeated bind
    /// and unbind cycles.
    /// </summary>
    readonly TapGestureRecognizer _forgotPasswordGestureRecognizer = new TapGestureRecognizer();
    readonly TapGestureRecognizer _createAccountGestureRecognizer = new TapGestureRecognizer();

    ExtendedLabel _forgotPasswordLabel;
    ExtendedLabel _createAccountLabel;
    StackLayout _accountActionsLayout;

    public LoginPage() : base(true) => ShouldClearLocalStorage = true;

    protected override void Initialize()
    {
      base.Initialize();
      LogoImage.Source = ViewModel.LogoImage;

      _forgotPasswordLabel = new ExtendedLabel
      {
        Text = Resources_Multilingual.Labels.ForgotPassword,
        HorizontalOptions = LayoutOptions.StartAndExpand,
        GestureRecognizers = { _forgotPasswordGestureRecognizer }
      };

      _createAccountLabel = new ExtendedLabel
      {
        Text = Resources_Multilingual.Labels.CreateAccount,
        HorizontalOptions = LayoutOptions.End,
        HorizontalTextAlignment = TextAlignment.End,
        GestureRecognizers = { _createAccountGestureRecognizer }
      };

      _accountActionsLayout = new StackLayout
      {
        Orientation = StackOrientation.Horizontal,
        Children = { _forgotPasswordLabel, _createAccountLabel }
      };
    }

    protected override void ApplyStyles()
    {
      base.ApplyStyles();
      _forgotPasswordLabel.SetStyle(AppResources.Styles.AccountActionLabelStyle);
      _createAccountLabel.SetStyle(AppResources.Styles.AccountActionLabelStyle);
    }

    protected override void SetContext()
    {
      base.SetContext();
      // FormView's view model is available only after base.SetContext has run, so this assignment
      // has to come after that call.
      ViewModel.LoginFormViewModel = FormView.ViewModel;
    }

    protected override void AddBindings()
    {
      base.AddBindings();
      _createAccountGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, $"{nameof(NordaTia.ViewModels.Login.LoginViewModel.CreateAccountCommand)}");
      _forgotPasswordGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, $"{nameof(NordaTia.ViewModels.Login.LoginViewModel.ForgotPasswordCommand)}");
    }

    protected override void RemoveBindings()
    {
      base.RemoveBindings();
      _forgotPasswordGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
      _createAccountGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
    }
    
    protected override void OnDisappearing()
    {
      // The form's credentials are reset only when the flag equals true, and this happens before
      // the base disappearing logic runs.
      if (ViewModel.ShouldResetCredentials == true)
      {
        FormView.ResetCredentials();
      }
      base.OnDisappearing();
    }

    protected override void RebuildLayout(PageOrientation orientation)
    {
      const double titleLabelWidthOccupancyRatio = 15;

      const double contentLayoutWidthHeightRatio = 7;

      // The base layout receives both ratios together with a new LoginForm whose Opacity is 0, so
      // that form is laid out but not visible.
      base.RebuildLayout(orientation, titleLabelWidthOccupancyRatio, contentLayoutWidthHeightRatio, new LoginForm(true) { Opacity = 0 });

      // On a phone in any orientation other than portrait, the method returns before the
      // account-actions row is added, so the row does not appear there.
      if (Device.Idiom == TargetIdiom.Phone && orientation.IsPortrait() == false)
      {
        return;
      }

      // The row's X position and width follow FormView, and its top sits at the form's bottom edge
      // plus a gap of 10.OnDevice(20). Because these are constraints, the row moves whenever the
      // form moves.
      RootRelativeLayout.Children.Add(_accountActionsLayout,
                                      Constraint.RelativeToView(FormView, (parent, sibling) => sibling.X),
                                      Constraint.RelativeToView(FormView, (parent, sibling) => sibling.Bounds.Bottom + 10.OnDevice(20)),
                                      Constraint.RelativeToView(FormView, (parent, sibling) => sibling.Width));
    }
  }
}
