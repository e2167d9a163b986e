using Xamarin.Forms;

namespace Common.UI.Extensions
{
	public static class BindingExtensions
	{
		/// <summary>
		/// Binds targetProperty to path, as Xamarin.Forms' string-path SetBinding does, and returns
		/// the bindable so calls can be chained. Being generic, it is preferred over the Xamarin.Forms
		/// overload wherever both are imported.
		/// </summary>
		public static T SetBinding<T>(this T bindable, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
			where T : BindableObject
		{
			bindable.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
			return bindable;
		}
	}
}
