/*
 * Model whose Color a color picker can read and replace.
 */
using Xamarin.Forms;

namespace Common.UI.CustomControls.ColorPicker.Abstract
{
    public interface IColorSelectableModel
    {
        Color Color { get; set; }
    }
}
