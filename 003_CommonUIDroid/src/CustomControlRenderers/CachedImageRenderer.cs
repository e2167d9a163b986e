/*
 * Android renderer for CachedImage that shows a drawable named by the element's ImageResourseId.
 * The image is loaded through BitmapLoader and its shared cache. It is set when a new element is
 * attached and again whenever that property changes. The Source and ImageResourseId bindings of a
 * detached element are removed first.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Common.UI.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ImageRenderer = Xamarin.Forms.Platform.Android.ImageRenderer;

namespace Common.UI.Droid.CustomControlRenderers
{
	public class CachedImageRenderer : ImageRenderer
	{
		public CachedImageRenderer(Context context) : base(context)
		{

		}

		private CachedImage FastImage => Element as CachedImage;

		protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
		{
			if (e.OldElement != null)
			{
				e.OldElement.RemoveBinding(Image.SourceProperty);
				e.OldElement.RemoveBinding(CachedImage.ImageResourseIdProperty);
			}

			// The base call sits between unbinding the old element and loading the new image, so
			// the native control it sets up is in place when SetImage runs.
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				SetImage(FastImage.ImageResourseId);
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == CachedImage.ImageResourseIdProperty.PropertyName)
			{
				SetImage(FastImage.ImageResourseId);
			}
		}

		private void SetImage(string imageResourseId)
		{
			var bitmap = BitmapLoader
				.Instanse
				.GetBitmapFromResoursesByImageName(imageResourseId, Context);
			// A null bitmap from the loader, for example for an empty name, is passed to the
			// control as is.
			Control?.SetImageBitmap(bitmap);
		}
	}
}
