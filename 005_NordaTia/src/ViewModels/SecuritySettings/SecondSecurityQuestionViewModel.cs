/*
 * Security question picker for the second slot, with CurrentOrder overridden to 2.
 */
using Common.Analytics;

namespace NordaTia.ViewModels.SecuritySettings
{
    [AnalyticsPage("SecondSecurityQuestion")]
    public class SecondSecurityQuestionViewModel : SecurityQuestionViewModel
    {
        public override int CurrentOrder => 2;
    }
}
