/*
 * Event data for a scroll step: page position, fractional offset and pixel offset.
 */
using System;
using Android.Runtime;

namespace Common.UI.Droid.CustomControlRenderers.PageIndicator
{
    public class PageScrolledEventArgs : EventArgs
    {
        public int Position { get; set; }

        public float PositionOffset { get; set; }

        public int PositionOffsetPixels { get; set; }
    }
}
