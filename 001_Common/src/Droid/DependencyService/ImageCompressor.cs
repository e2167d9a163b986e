/*
 * Decodes an image file at reduced size, turns it upright using its EXIF orientation and returns
 * it as PNG in a memory stream positioned at 0. It returns null when no bitmap can be decoded. A
 * bounds-only decode reads the dimensions first. CalculateInSampleSize picks a power-of-two factor
 * from those dimensions and the target size, and a second decode applies it. The caller owns and
 * must dispose the returned stream.
 */
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Media;
using Common.Infrastructure.Interfaces;
using Xamarin.Forms;

namespace Common.Droid.DependencyService;

public class ImageCompressor : IImageCompressor
{
    public async Task<Stream?> CompressAsync(string filePath, int width, int height)
    {
        // The bounds-only decode fills just OutWidth and OutHeight, which the next step needs to
        // pick the sample size.
        var options = await GetBitmapOptionsOfImage(filePath).ConfigureAwait(false);
        var result = await LoadScaledDownBitmapForDisplay(filePath, options, width, height).ConfigureAwait(false);
        if (result != null)
        {
            var stream = new MemoryStream();
            // PNG is lossless and ignores the quality value, so the output is smaller only because
            // of downsampling.
            await result.CompressAsync(Bitmap.CompressFormat.Png, 100, stream).ConfigureAwait(false);
            // Rewound so the caller reads from the beginning.
            stream.Position = 0;
            result.Recycle();
            result.Dispose();
            return stream;
        }

        return null;
    }

    public Size ScreenSize()
    {
        // A fixed size, independent of the device.
        return new Size(320, 80);
    }

    private static async Task<BitmapFactory.Options?> GetBitmapOptionsOfImage(string filePath)
    {
        var options = new BitmapFactory.Options
        {
            InJustDecodeBounds = true
        };
        await BitmapFactory.DecodeFileAsync(filePath, options).ConfigureAwait(false);
        return options;
    }

    private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
    {
        var height = (float)options.OutHeight;
        var width = (float)options.OutWidth;
        double inSampleSize = 1;

        // When the image already fits in the target size in both directions, the factor stays 1
        // and no downsampling happens.
        if (height > reqHeight || width > reqWidth)
        {
            var halfHeight = (int)(height / 2f);
            var halfWidth = (int)(width / 2f);
            // Doubles while both halved dimensions divided by the factor still exceed the target.
            // For a 4000x3000 image and an 800x600 target: 1 → 2 (1500>600, 2000>800), 2 → 4
            // (750>600, 1000>800), and it stops at 4 (375 ≤ 600), which decodes to 1000x750.
            while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
            {
                inSampleSize *= 2;
            }

            // One more doubling when either dimension still overshoots its target by more than 600
            // px. For 6000x1000 into 800x600, the loop stays at 1 because 500 ≤ 600, but 6000 -
            // 800 > 600 gives 2.
            if ((options.OutHeight / inSampleSize) - reqHeight > 600 ||
                (options.OutWidth / inSampleSize) - reqWidth > 600)
            {
                inSampleSize *= 2;
            }
        }

        return (int)inSampleSize;
    }

    /// <summary>
    /// Load an image on a background thread.
    /// </summary>
    /// <param name="filePath">The file path of the image</param>
    /// <param name="options">Bitmap options</param>
    /// <param name="reqWidth">Calculated to required width</param>
    /// <param name="reqHeight">Calculated to required height</param>
    private static async Task<Bitmap?> LoadScaledDownBitmapForDisplay(string filePath, BitmapFactory.Options options, int reqWidth, int reqHeight)
    {
        // Calculate inSampleSize
        options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

        // Decode bitmap with inSampleSize set
        options.InJustDecodeBounds = false;
        // BitmapFactory returns null when the file cannot be decoded, and that null is passed up
        // to CompressAsync.
        var image = await BitmapFactory.DecodeFileAsync(filePath, options).ConfigureAwait(false);
        if (image != null)
        {
            var matrix = new Matrix();

            matrix.SetRotate(GetNeededRotation(filePath));
            // Every decoded image passes through CreateBitmap with the rotation matrix, including
            // a 0° rotation; filtering smooths the rotated pixels.
            var result = Bitmap.CreateBitmap(image, 0, 0, image.Width, image.Height, matrix, true);
            return result;
        }

        return null;
    }

    private static int GetNeededRotation(string filepath)
    {
        using var exif = new ExifInterface(filepath);
        // When the tag is missing, -1 comes back, which maps to 0°. Flip orientations also fall
        // through to 0°.
        var orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, -1);
        return orientation switch
        {
            (int)Orientation.Rotate90 => 90,
            (int)Orientation.Rotate180 => 180,
            (int)Orientation.Rotate270 => 270,
            _ => 0,
        };
    }
}
