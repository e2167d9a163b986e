/*
 * Positions an image can take: left, top, right, bottom or centered.
 */
namespace Common.UI.Enums
{
    public enum ImageOrientation
    {
        ImageToLeft,
        ImageOnTop,
        ImageToRight,
        ImageOnBottom,
        ImageToCenter,
    }
}
