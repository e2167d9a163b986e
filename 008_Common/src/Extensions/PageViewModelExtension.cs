/*
 * Reads the analytics page name from the AnalyticsPageAttribute on a view model class, from an
 * instance or a Type. Both return null when the attribute is absent.
 */
using System.Reflection;
using Common.Analytics;
using Common.ViewModels;

namespace Common.Extensions
{
    public static class PageViewModelExtension
    {
        public static string GetPageName<TViewModel>(this TViewModel viewModel)
            where TViewModel : BasePageViewModel
        {
            // Uses the runtime type, so the attribute on a subclass is found even when TViewModel
            // is a base type.
            var type = viewModel.GetType();

            return type.GetCustomAttribute<AnalyticsPageAttribute>()?.Name;
        }

        public static string GetPageName(this System.Type viewModelType)
        {
            return viewModelType.GetCustomAttribute<AnalyticsPageAttribute>()?.Name;
        }
    }
}
