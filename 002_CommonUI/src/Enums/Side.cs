using System;

namespace Common.UI.Enums
{
    /// <summary>
    /// Represents sides types
    /// </summary>
    [Flags]
    public enum Side
    {
        /// <summary>No side</summary>
        None   = 0,
        /// <summary>Top side</summary>
        Top    = 1,
        /// <summary>Bottom side</summary>
        Bottom = 2,
        /// <summary>Left side</summary>
        Left   = 4,
        /// <summary>Right side</summary>
        Right  = 8,
        /// <summary>All sides</summary>
        All    = Top | Bottom | Left | Right
    }
}
