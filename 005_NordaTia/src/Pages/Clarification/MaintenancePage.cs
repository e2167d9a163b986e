/*
 * Clarification page without a navigation bar, so back presses are swallowed.
 */
using NordaTia.ViewModels.Clarification;

namespace NordaTia.Pages.Clarification
{
    public class MaintenancePage : BaseClarificationPage<MaintenanceViewModel>
    {
        #region Constructors

        public MaintenancePage()
        {
        }
        #endregion
    }
}
