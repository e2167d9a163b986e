/*
 * Event data carrying a scroll-state value as an integer.
 */
using System;
using Android.Runtime;

namespace Common.UI.Droid.CustomControlRenderers.PageIndicator
{
    public class PageScrollStateChangedEventArgs : EventArgs
    {
        public int State { get; set; }
    }
}
