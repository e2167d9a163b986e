/*
 * Gives the app's master-detail page a view model that adds nothing to its cross-cutting base.
 */
using Common.UI.ViewModels.Master;

namespace NordaTia.ViewModels.Master
{
    public class MasterDetailPageViewModel : CrossCuttingMasterDetailPageViewModel
    {
    }
}
