/*
 * Signature for handlers that receive a reselected tab position.
 */
using Android.Runtime;

namespace Common.UI.Droid.CustomControlRenderers.PageIndicator
{
    public delegate void TabReselectedEventHandler(object sender, TabReselectedEventArgs args);
}
