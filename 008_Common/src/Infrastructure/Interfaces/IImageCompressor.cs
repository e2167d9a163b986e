/*
 * Compresses an image file to a given width and height, returning a stream, and reports the screen
 * size.
 */
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Common.Infrastructure.Interfaces
{
	public interface IImageCompressor
	{
		Task<Stream> CompressAsync(string filePath, int width, int height);
		Size ScreenSize();
	}
}
