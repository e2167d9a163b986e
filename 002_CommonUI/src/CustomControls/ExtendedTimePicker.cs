/*
 * Extends TimePicker with a bindable IsActive flag that is kept in step with focus in both
 * directions, plus a MinuteInterval value that starts at 1.
 */
using System.Runtime.CompilerServices;
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class ExtendedTimePicker : TimePicker
    {
        public static readonly BindableProperty IsActiveProperty = BindingHelper.Create<ExtendedTimePicker, bool>(nameof(IsActive));

        public static readonly BindableProperty MinuteItervalProperty = BindingHelper.Create<ExtendedTimePicker, int>(nameof(MinuteInterval), 1);

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public int MinuteInterval
        {
            get => (int)GetValue(MinuteItervalProperty);
            set => SetValue(MinuteItervalProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                // A change to IsActive requests focus or unfocus through BeginInvokeOnMainThread,
                // so the call runs on the UI thread even when the value comes from a background
                // binding.
                case nameof(IsActive):
                    if (IsActive)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Focus();
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(Unfocus);
                    }

                    break;

                // Copies focus back into IsActive. A bindable property raises a change only when
                // its value differs, so focusing a picker that is already active does not loop
                // back through the branch above.
                case nameof(IsFocused):
                    IsActive = IsFocused;

                    break;
            }
        }
    }
}
