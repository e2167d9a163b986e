/*
 * Carries one settable title string and no other state or behavior.
 */
using Common.ViewModels;
using NordaTia.Enums;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.MyTime
{
    public class MyTimeGroupHeaderViewModel : BaseViewModel
    {
        public string Title { get; set; }
    }
}
