/*
 * Extends Image with a bindable ImagePath that starts empty, a bindable AndroidBitmapDispose flag,
 * and plain Size and offset properties that raise no change notifications.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class LargeImage : Image
    {
        public static readonly BindableProperty ImagePathProperty =
            BindingHelper.Create<LargeImage, string>(nameof(ImagePath), string.Empty);

        public static readonly BindableProperty AndroidBitmapDisposeProperty =
            BindingHelper.Create<LargeImage, bool>(nameof(AndroidBitmapDispose));

        public LargeImage()
        {
            // Both dimensions stay at -1 until a caller assigns Size.
            Size = new Size(-1.0, -1.0);
        }

        public string ImagePath
        {
            get => (string)GetValue(ImagePathProperty);
            set => SetValue(ImagePathProperty, value);
        }

        public bool AndroidBitmapDispose
        {
            get => (bool)GetValue(AndroidBitmapDisposeProperty);
            set => SetValue(AndroidBitmapDisposeProperty, value);
        }

        public double WidthOffset { get; set; }

        public double HeightOffset { get; set; }

        public Size Size { get; set; }
    }
}
