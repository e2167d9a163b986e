// Stands in for Common.Droid.DependencyService.ImageCompressor (001_Common/src/Droid), which decodes
// with Android's BitmapFactory at a power-of-two sample size, turns the image upright from its EXIF
// orientation and encodes PNG at quality 100: the same steps, handed on to SkiaSharp.
using System;
using System.IO;
using System.Threading.Tasks;
using Common.Infrastructure.Interfaces;
using SkiaSharp;
using Xamarin.Forms;

namespace NordaTia.StandIns
{
	public class ImageCompressor : IImageCompressor
	{
		public Task<Stream> CompressAsync(string filePath, int width, int height) => Task.Run(() => Compress(filePath, width, height));

		public Size ScreenSize()
		{
			return new Size(320, 80);
		}

		private static Stream Compress(string filePath, int width, int height)
		{
			using (var codec = SKCodec.Create(filePath))
			{
				if (codec == null)
					return null;
				using (var decoded = SKBitmap.Decode(codec))
				{
					if (decoded == null)
						return null;
					var sample = CalculateInSampleSize(codec.Info.Width, codec.Info.Height, width, height);
					var scaled = sample == 1 ? decoded : decoded.Resize(new SKImageInfo(Math.Max(1, decoded.Width / sample), Math.Max(1, decoded.Height / sample)), SKFilterQuality.Medium);
					using (var upright = Rotate(scaled, codec.EncodedOrigin))
					using (var data = upright.Encode(SKEncodedImageFormat.Png, 100))
					{
						if (scaled != decoded)
							scaled.Dispose();
						var stream = new MemoryStream();
						data.SaveTo(stream);
						stream.Position = 0;
						return stream;
					}
				}
			}
		}

		// Android's: double while half the image still exceeds both sizes, then once more if a
		// side would still be over 600 px too large.
		private static int CalculateInSampleSize(int outWidth, int outHeight, int reqWidth, int reqHeight)
		{
			var height = (float)outHeight;
			var width = (float)outWidth;
			double inSampleSize = 1;

			if (height > reqHeight || width > reqWidth)
			{
				var halfHeight = (int)(height / 2f);
				var halfWidth = (int)(width / 2f);
				while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
				{
					inSampleSize *= 2;
				}

				if ((outHeight / inSampleSize) - reqHeight > 600 ||
					(outWidth / inSampleSize) - reqWidth > 600)
				{
					inSampleSize *= 2;
				}
			}

			return (int)inSampleSize;
		}

		// Only the rotations Android's code reads from EXIF; mirrored orientations stay as they are.
		private static SKBitmap Rotate(SKBitmap bitmap, SKEncodedOrigin origin)
		{
			int degrees;
			switch (origin)
			{
				case SKEncodedOrigin.RightTop:
					degrees = 90;
					break;
				case SKEncodedOrigin.BottomRight:
					degrees = 180;
					break;
				case SKEncodedOrigin.LeftBottom:
					degrees = 270;
					break;
				default:
					return bitmap.Copy();
			}
			var swap = degrees != 180;
			var rotated = new SKBitmap(swap ? bitmap.Height : bitmap.Width, swap ? bitmap.Width : bitmap.Height);
			using (var canvas = new SKCanvas(rotated))
			{
				canvas.Translate(rotated.Width / 2f, rotated.Height / 2f);
				canvas.RotateDegrees(degrees);
				canvas.Translate(-bitmap.Width / 2f, -bitmap.Height / 2f);
				canvas.DrawBitmap(bitmap, 0, 0);
			}
			return rotated;
		}
	}
}
