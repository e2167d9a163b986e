/*
 * Clarification page shown with a navigation bar, so its back button is not swallowed.
 */
using NordaTia.ViewModels.Clarification;
namespace NordaTia.Pages.Clarification
{
    public class InappropriateAccountPage : BaseClarificationPage<InappropriateAccountViewModel>
    {
        #region Constructors

        public InappropriateAccountPage()
            : base(true)
        {
        }

        #endregion
    }
}
