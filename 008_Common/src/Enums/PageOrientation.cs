/*
 * Combinable orientation flags; bit 0 is unused, and Unknown (0) means no orientation is set.
 */
using System;

namespace Common.Enums
{
    [Flags]
    public enum PageOrientation
    {
        Unknown = 0,
        Portrait = 1 << 1,
        PortraitUpsideDown = 1 << 2,
        LandscapeLeft = 1 << 3,
        LandscapeRight = 1 << 4,
    }
}
