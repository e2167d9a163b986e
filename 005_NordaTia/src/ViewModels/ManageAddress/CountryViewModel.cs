/*
 * Reuses the StateViewModel selection behaviour, with IsCountry overridden to true.
 */
using Common.Analytics;

namespace NordaTia.ViewModels.ManageAddress
{
    [AnalyticsPage("Country")]
    public class CountryViewModel : StateViewModel
    {
        protected override bool IsCountry => true;
    }
}
