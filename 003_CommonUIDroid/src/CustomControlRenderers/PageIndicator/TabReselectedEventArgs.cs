/*
 * Event data holding the position of a reselected tab.
 */
using System;
using Android.Runtime;

namespace Common.UI.Droid.CustomControlRenderers.PageIndicator
{
    public class TabReselectedEventArgs : EventArgs
    {
        public int Position { get; set; }
    }
}
