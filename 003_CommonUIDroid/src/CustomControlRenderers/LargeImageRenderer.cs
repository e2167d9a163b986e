/*
 * Sizes a LargeImage to the screen and shows a file scaled down to fit instead of the full-size
 * image. Request sizes are set before the base renderer runs. When ImagePath changes,
 * ImageCompressor compresses the file, and the result is decoded into a bitmap and shown while the
 * view model's IsLoading is raised. The one bitmap held is recycled before a new one replaces it,
 * or when AndroidBitmapDispose becomes true.
 */
using Android.Content;
using Android.Graphics;
using Common.Droid.DependencyService;
using Common.UI.CustomControls;
using Common.ViewModels;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
namespace Common.UI.Droid.CustomControlRenderers
{
    public class LargeImageRenderer : ImageRenderer
    {
        #region Constants
        /// <summary>
        /// A fixed allowance subtracted from the height for the status bar.
        /// </summary>
        const double StatusBarHeightDp = 25d;
        #endregion
        #region Private fields
        Bitmap _scaledBitmap;
        #endregion
        #region Constructor
        public LargeImageRenderer(Context context) : base(context) { }
        #endregion
        #region Properties
        LargeImage LargeImage => Element as LargeImage;
        #endregion
        #region Overrides methods
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            if (LargeImage != null)
            {
                // The short screen side sets the width and the long side the height, so the result
                // does not depend on orientation: 1080x1920 px at density 3 gives 360 dp wide and
                // 640 - 25 dp high before the offsets.
                LargeImage.WidthRequest = GetDpiFromPixels(Math.Min(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels)) - LargeImage.WidthOffset;
                LargeImage.HeightRequest = GetDpiFromPixels(Math.Max(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels)) - LargeImage.HeightOffset - StatusBarHeightDp;
            }
            base.OnElementChanged(e);
        }
        protected override async void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // First time to load the image
            if (e.PropertyName == LargeImage.ImagePathProperty.PropertyName && Control != null && LargeImage.ImagePath != string.Empty)
            {
                if (File.Exists(LargeImage.ImagePath))
                {
                    BasePageViewModel viewModel = LargeImage.BindingContext as BasePageViewModel;
                    if (viewModel != null)
                    {
                        viewModel.IsLoading = true;
                    }
                    ImageCompressor imageCompressor = new ImageCompressor();
                    // ConfigureAwait(true) resumes on the captured context, so Control is updated
                    // where the await started.
                    using (var scaledimageStream = await imageCompressor.CompressAsync(LargeImage.ImagePath, (int)LargeImage.Width, (int)LargeImage.Height).ConfigureAwait(true))
                    {
                        // The previous bitmap is released before the next one is decoded.
                        DisposeBitmap();
                        _scaledBitmap = BitmapFactory.DecodeStream(scaledimageStream);
                        Control.SetImageBitmap(_scaledBitmap);
                    }
                    if (viewModel != null)
                    {
                        viewModel.IsLoading = false;
                    }
                }
            }
            // Dispose Bitmap when it is not needed anymore
            if (e.PropertyName == LargeImage.AndroidBitmapDisposeProperty.PropertyName && LargeImage.AndroidBitmapDispose)
            {
                DisposeBitmap();
            }
        }
        #endregion
        #region Private Helpers
        double GetDpiFromPixels(float pixels) => pixels / Resources.DisplayMetrics.Density;
        void DisposeBitmap()
        {
            if (_scaledBitmap != null)
            {
                // The view drops the bitmap before it is recycled, so it is not drawn after
                // Recycle.
                Control.SetImageBitmap(null);
                _scaledBitmap.Recycle();
                _scaledBitmap.Dispose();
                _scaledBitmap = null;
            }
        }
        #endregion
    }
}
