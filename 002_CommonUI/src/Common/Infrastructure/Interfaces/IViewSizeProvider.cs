using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Provides sizes of Xamarin.Forms controls.
    /// </summary>
    public interface IViewSizeProvider
    {
        /// <summary>
        /// Gets the rectangle of the specified view.
        /// </summary>
        /// <param name="view"></param>
        /// <returns>Returns a <see cref="Rectangle"/> with the X,Y coordinates of the view, as well as it's Width and Height.</returns>
        Rectangle GetViewRectangle(View view);

        /// <summary>
        /// Gets the width of the space required to fit the text into a single line.
        /// </summary>
        /// <param name="fontElement">The font element.</param>
        /// <param name="text">Text to display.</param>
        /// <returns>Required width for the requested text with the specified font element.</returns>
        float GetTextWidth(IFontElement fontElement, string text);
    }
}
