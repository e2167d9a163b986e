/*
 * Declares an attached bindable property, defaulting to true, that holds a per-element
 * row-animation flag, with extension methods that read and write it on any BindableObject.
 */
using Xamarin.Forms;

namespace Common.UI.CustomContorls.ExtendedListView
{
	public static class ExtendedListViewExtension
	{
		public static bool RowAnimationsEnabled { get; set; }
		public static readonly BindableProperty RowAnimationsEnabledProperty =
			BindableProperty.Create(nameof(RowAnimationsEnabled), typeof(bool),
			typeof(UI.CustomControls.ExtendedListView), true, BindingMode.OneWay);

		public static bool GetRowAnimationsEnabled(this BindableObject element)
		{
			// The cast expects a bool; an element that never had the value set returns the default
			// true.
			return (bool)element.GetValue(RowAnimationsEnabledProperty);
		}

		public static void SetRowAnimationsEnabled(this BindableObject element, bool value)
		{
			element.SetValue(RowAnimationsEnabledProperty, value);
		}
	}

}
