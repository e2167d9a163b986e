/*
 * Builds image paths under an Images folder, choosing a different form per platform, and wraps
 * them as Xamarin.Forms file image sources.
 */
using System;
using System.IO;
using Common.Infrastructure.Extensions;
using Xamarin.Forms;

namespace Common.Helpers
{
    [Obsolete("Use  iOS Asset Catalogs instead")]
    public static class ImageSourceHelper
    {
        public static string GetImagePath(string name, string folder = "")
        {
            // Path.Combine skips the empty default folder, so "logo.png" gives Images/logo.png.
            var path = Path.Combine("Images", folder, name);

            // The second platform value is just the bare file name, e.g. "logo" for
            // Images/icons/logo.png.
            return DeviceExtensions.OnPlatform(path, Path.GetFileNameWithoutExtension(path), path);
        }

        public static ImageSource GetImageSource(string name, string folder = "") => ImageSource.FromFile(GetImagePath(name, folder));
    }
}
