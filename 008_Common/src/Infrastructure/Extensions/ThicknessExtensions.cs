/*
 * Helpers that decide whether a safe-area Thickness should be applied to a layout.
 */
using Xamarin.Forms;

namespace Common.Infrastructure.Extensions
{
    public static class ThicknessExtensions
    {
        public static bool IsZero(this Thickness value)
        {
            return value.Top.Equals(0) && value.Right.Equals(0) && value.Bottom.Equals(0) && value.Left.Equals(0);
        }

        public static bool IsSafeAreaApplicable(this Thickness value)
        {
            // Applies on iOS when the insets are non-zero and either the device is a tablet or no
            // side equals 20; for example, Thickness(0,20,0,0) is rejected on a phone but
            // Thickness(0,44,0,34) is accepted.
            return Device.RuntimePlatform == Device.iOS        // Only for iOS
                    && !value.IsZero()                          // Not initialized properly yet
                    && (Device.Idiom == TargetIdiom.Tablet      // iPhone X & XR & XsMax
                        || (!value.Top.Equals(20)
                             && !value.Right.Equals(20)
                             && !value.Bottom.Equals(20)
                             && !value.Left.Equals(20)));
        }
    }
}
