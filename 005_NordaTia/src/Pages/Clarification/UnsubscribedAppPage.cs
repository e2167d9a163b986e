/*
 * Clarification page with a navigation bar, so the base lets back presses through.
 */
using NordaTia.ViewModels.Clarification;

namespace NordaTia.Pages.Clarification
{
    public class UnsubscribedAppPage : BaseClarificationPage<UnsubscribedAppViewModel>
    {
        #region Constructors

        public UnsubscribedAppPage()
            : base(true)
        {
        }

        #endregion
    }
}
