/*
 * Plain row holding link text and its command, without change notifications.
 */
using System.Windows.Input;

namespace NordaTia.ViewModels.MyProfile
{
    public class RowLinkViewModel : BaseRowViewModel
    {
        public string Text { get; set; }
        public ICommand Command { get; set; }
    }
}
