/*
 * Declares a switch-like view as three bindable properties: the checked state and the tint colors
 * for on and off, which default to green and white. The class itself draws nothing and handles no
 * input, so all of its behavior comes from these values.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
	public class ToggleControl : View
	{
		public static readonly BindableProperty CheckedProperty = BindingHelper.Create<ToggleControl, bool>(nameof(Checked));

		public static readonly BindableProperty OnTintColorProperty =
			BindingHelper.Create<ToggleControl, Color>(nameof(OnTintColor), Color.Green);

		public static readonly BindableProperty OffTintColorProperty =
			BindingHelper.Create<ToggleControl, Color>(nameof(OffTintColor), Color.White);

		public bool Checked
		{
			get => (bool)GetValue(CheckedProperty);
			set => SetValue(CheckedProperty, value);
		}

		public Color OnTintColor
		{
			get => (Color)GetValue(OnTintColorProperty);
			set => SetValue(OnTintColorProperty, value);
		}

		public Color OffTintColor
		{
			get => (Color)GetValue(OffTintColorProperty);
			set => SetValue(OffTintColorProperty, value);
		}
	}
}
