/*
 * Declares no members beyond what its base view model provides.
 */
using Common.ViewModels;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.MyTime
{
    public class EmptyItemViewModel : BaseViewModel
    {
    }
}
