/*
 * Signature for handlers that receive a selected page position.
 */
using Android.Runtime;

namespace Common.UI.Droid.CustomControlRenderers.PageIndicator
{
    public delegate void PageSelectedEventHandler(object sender, PageSelectedEventArgs args);
}
