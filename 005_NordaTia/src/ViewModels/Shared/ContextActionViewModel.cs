/*
 * A plain holder for one swipe or context action: its caption, color, command and the parameter to
 * pass to that command.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Shared
{
    public class ContextActionViewModel
    {
        public string Text { get; set; }

        public Color Color { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }
    }
}
