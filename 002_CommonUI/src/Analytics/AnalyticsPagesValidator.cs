using System;
using Common.Analytics;
using Common.UI.ViewModels.Master;

namespace Common.UI.Analytics
{
    /// <summary>
    /// Holds types exempt from the AnalyticsTrackedPageAttribute check; the exact list and the list
    /// whose subclasses are also exempt are kept apart.
    /// </summary>
    public class AnalyticsPagesValidator : IAnalyticsPagesValidator
    {
        /// <summary>
        /// Types for which we don't need to verify that they have <see cref="AnalyticsTrackedPageAttribute"/>
        /// </summary>
        private readonly Type[] Ignored = new Type[]
        {
            typeof(DetailPageViewModel)
        };

        /// <summary>
        /// Types for which we don't need to verify that they have <see cref="AnalyticsTrackedPageAttribute"/>
        /// Also all subclasses of these classes are ignored
        /// </summary>
        private readonly Type[] IgnoredWithSubclasses = new Type[]
        {
            typeof(MasterDetailPageViewModel)
        };

        /// <summary>
        /// Has an empty body, so calling it performs no verification.
        /// </summary>
        public void VerifyPagesHaveAttributes()
        {
        }
    }
}
