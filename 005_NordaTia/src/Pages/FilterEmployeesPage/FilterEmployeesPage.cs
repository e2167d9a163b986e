/*
 * Shows a multi-select employee filter page with one extra navigation-bar button. The button's
 * caption and action come from the view model's ClearOrSelectTitle and RightButtonCommand. Its
 * bindings are added before the base class bindings and removed before the base ones are removed.
 */
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Resources;
using NordaTia.ViewModels.FilterEmployees;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

using Resources_Multilingual = NordaTia.Resources.Multilingual;

namespace NordaTia.Pages.FilterEmployeesPage
{
  public class FilterEmployeesPage : MultiSelectPage<FilterEmployeeViewModel>
  {
    ExtendedButton _clearOrSelectButton;

    public FilterEmployeesPage() : base(true, false, false, false, false)
    {
    }

    protected override void Initialize()
    {
      base.Initialize();
      _clearOrSelectButton = new ExtendedButton();
      _clearOrSelectButton.SetStyle(AppResources.Styles.Navigation);
      // The first two navigation slots are left null, so only the third one holds the button.
      NavigationBar.AddItems(null, null, _clearOrSelectButton);
    }

    protected override void AddBindings()
    {
      // The button's style is set in Initialize, which must run before this method because it
      // creates _clearOrSelectButton.
      _clearOrSelectButton.SetBinding(Button.TextProperty, $"{nameof(FilterEmployeeViewModel.ClearOrSelectTitle)}");
      _clearOrSelectButton.SetBinding(Button.CommandProperty, $"{nameof(FilterEmployeeViewModel.RightButtonCommand)}");
      base.AddBindings();
    }

    protected override void RemoveBindings()
    {
      _clearOrSelectButton.RemoveBinding(Button.TextProperty);
      _clearOrSelectButton.RemoveBinding(Button.CommandProperty);
      base.RemoveBindings();
    }
  }
}
