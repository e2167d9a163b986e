/*
 * Adds a bindable resource id string to Image and a static IImageCache slot shared by every
 * instance; nothing here reads either value.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty ImageResourseIdProperty = BindingHelper.Create<CachedImage, string>(nameof(ImageResourseId));

        public static IImageCache ImageCache;

        public string ImageResourseId
        {
            get => (string)GetValue(ImageResourseIdProperty);
            set => SetValue(ImageResourseIdProperty, value);
        }
    }
}
