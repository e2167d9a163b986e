/*
 * Carries one settable text string and no other state or behavior.
 */
using Common.ViewModels;
using NordaTia.Enums;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.MyTime
{
    public class ShiftsGroupHeaderViewModel : BaseViewModel
    {
        public string Text { get; set; }
    }
}
