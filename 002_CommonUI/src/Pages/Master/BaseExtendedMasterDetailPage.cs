/*
 * Extends the master-detail page with a bindable custom-gesture flag, which defaults to true, and
 * a nullable side-menu width that is a plain property with no binding behind it.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.Pages.Master
{
    public class BaseExtendedMasterDetailPage : MasterDetailPage
    {
        public static readonly BindableProperty IsCustomGestureEnabledProperty =
            BindingHelper.Create<BaseExtendedMasterDetailPage, bool>(nameof(IsCustomGestureEnabled), true);

        public double? SideMenuWidth { get; set; }

        public bool IsCustomGestureEnabled
        {
            get => (bool) GetValue(IsCustomGestureEnabledProperty);
            set => SetValue(IsCustomGestureEnabledProperty, value);
        }
    }
}
