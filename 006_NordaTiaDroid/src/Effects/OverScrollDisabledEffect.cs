/*
 * Xamarin.Forms platform effect that turns off Android over-scroll on its control; detaching
 * leaves that setting in place.
 */
using Xamarin.Forms.Platform.Android;
using Android.Views;

namespace NordaTia.Droid.Effects
{
    public class OverScrollDisabledEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            Control.OverScrollMode = OverScrollMode.Never;
        }

        protected override void OnDetached()
        {
        }
    }
}
