/*
 * Event data holding the position of a selected page.
 */
using System;
using Android.Runtime;

namespace Common.UI.Droid.CustomControlRenderers.PageIndicator
{
    public class PageSelectedEventArgs : EventArgs
    {
        public int Position { get; set; }
    }
}
