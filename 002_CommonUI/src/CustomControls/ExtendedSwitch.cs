/*
 * A Switch that carries an extra bindable OnTintColor value, green by default, stored through the
 * bindable property system.
 */
using Xamarin.Forms;
using Common.Helpers;

namespace Common.UI.CustomControls
{
    public class ExtendedSwitch : Switch
    {
        public static readonly BindableProperty OnTintColorProperty =
            BindingHelper.Create<ExtendedSwitch, Color>(nameof(OnTintColor), Color.Green);

        public Color OnTintColor
        {
            get
            {
                return (Color)GetValue(OnTintColorProperty);
            }
            set
            {
                SetValue(OnTintColorProperty, value);
            }
        }
    }
}
