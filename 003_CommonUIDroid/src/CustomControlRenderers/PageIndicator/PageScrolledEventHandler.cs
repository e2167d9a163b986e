/*
 * Signature for handlers that receive page scroll position and offsets.
 */
using Android.Runtime;

namespace Common.UI.Droid.CustomControlRenderers.PageIndicator
{
    public delegate void PageScrolledEventHandler(object sender, PageScrolledEventArgs args);
}
