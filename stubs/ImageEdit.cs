// Stand-in for Plugin.ImageEdit, which no registry serves here: real crop, resize and PNG
// encoding, handed on to SkiaSharp.
using System;
using System.Threading.Tasks;
using Plugin.ImageEdit.Abstractions;
using SkiaSharp;

namespace Plugin.ImageEdit.Abstractions
{
    public interface IEditableImage : IDisposable
    {
        int Width { get; }

        int Height { get; }

        IEditableImage Crop(int x, int y, int width, int height);

        IEditableImage Resize(int maxLength);

        byte[] ToPng();
    }
}

namespace Plugin.ImageEdit
{
    public class ImageEdit
    {
        public Task<IEditableImage> CreateImageAsync(byte[] data) =>
            Task.FromResult<IEditableImage>(new EditableImage(SKBitmap.Decode(data)));

        private class EditableImage : IEditableImage
        {
            private SKBitmap _bitmap;

            public EditableImage(SKBitmap bitmap) => _bitmap = bitmap;

            public int Width => _bitmap.Width;

            public int Height => _bitmap.Height;

            public IEditableImage Crop(int x, int y, int width, int height)
            {
                var cropped = new SKBitmap(width, height);
                _bitmap.ExtractSubset(cropped, new SKRectI(x, y, x + width, y + height));
                Replace(cropped.Copy());
                cropped.Dispose();
                return this;
            }

            public IEditableImage Resize(int maxLength)
            {
                var scale = (double)maxLength / Math.Max(Width, Height);
                Replace(_bitmap.Resize(new SKImageInfo((int)Math.Round(Width * scale), (int)Math.Round(Height * scale)), SKFilterQuality.High));
                return this;
            }

            public byte[] ToPng()
            {
                using (var image = SKImage.FromBitmap(_bitmap))
                using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return data.ToArray();
                }
            }

            public void Dispose() => _bitmap.Dispose();

            private void Replace(SKBitmap bitmap)
            {
                _bitmap.Dispose();
                _bitmap = bitmap;
            }
        }
    }

    public static class CrossImageEdit
    {
        public static ImageEdit Current { get; } = new ImageEdit();
    }
}
