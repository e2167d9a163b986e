/*
 * Signature for handlers that receive scroll-state change data.
 */
using Android.Runtime;

namespace Common.UI.Droid.CustomControlRenderers.PageIndicator
{
    public delegate void PageScrollStateChangedEventHandler(object sender, PageScrollStateChangedEventArgs args);
}
