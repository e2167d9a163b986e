/*
 * Loads an ImageSource into a native ImageView with FileImageSourceHandler. Being async void, it
 * returns before loading finishes and cannot be awaited.
 */
using System.Threading.Tasks;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.Extensions
{
	public static class ImageExtension
	{
		public async static void SetSource(
			this ImageView imageView, ImageSource imageSource)
		{
			var handler = new FileImageSourceHandler();
			await handler.LoadImageAsync(imageSource, imageView)
				.ConfigureAwait(false);
		}
	}
}
