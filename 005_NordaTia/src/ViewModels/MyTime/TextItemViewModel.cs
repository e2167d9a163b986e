/*
 * Carries a text string and an enabled flag, with no behavior.
 */
using Common.ViewModels;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.MyTime
{
    public class TextItemViewModel : BaseViewModel
    {
        public bool IsEnabled { get; set; }
        public string Text { get; set; }

    }
}
