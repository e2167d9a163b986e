 using System;

namespace Common.UI.Enums
{
    /// <summary>
    ///  Values for each View corner type
    /// </summary>
    [Flags]
    public enum ViewCorner
    {
        /// <summary> No corner type </summary>
        None = 1,
        /// <summary> Top left corner type </summary>
        TopLeft = 2,
        /// <summary> Top right corner </summary>
        TopRight = 4,
        /// <summary> Bottom left corner type </summary>
        BottomLeft = 8,
        /// <summary> Bottom right corner type </summary>
        BottomRight = 16,
        /// <summary> All corners types </summary>
        AllCorners = TopLeft | TopRight | BottomLeft | BottomRight
    }
}
