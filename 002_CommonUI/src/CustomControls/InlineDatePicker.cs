/*
 * Describes an inline date and time picker as a View that holds only bindable data: the selected
 * Date, its bounds, a Mode from the nested enum, a MinuteInterval and a TextColor.
 * Preserve(AllMembers = true) keeps the linker from stripping members that are reached only
 * through reflection or bindings. No code here clamps Date to the bounds or checks that
 * MinimumDate comes before MaximumDate.
 */
using System;
using Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.UI.CustomControls
{
    [Preserve(AllMembers = true)]
    public class InlineDatePicker : View
    {
        /// <summary>
        /// Registered under the stock DatePicker's own property name, "Date", so name-based
        /// bindings line up with DatePicker. The DateTime.Now default is read once, when the static
        /// field is initialised, so every instance shares that moment and not its own creation
        /// time.
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindingHelper.Create<InlineDatePicker, DateTime>(DatePicker.DateProperty.PropertyName, DateTime.Now);

        public static readonly BindableProperty MinimumDateProperty =
            BindingHelper.Create<InlineDatePicker, DateTime>(nameof(MinimumDate), DateTime.MinValue);

        public static readonly BindableProperty MaximumDateProperty =
            BindingHelper.Create<InlineDatePicker, DateTime>(nameof(MaximumDate), DateTime.MaxValue);

        public static readonly BindableProperty ModeProperty =
            BindingHelper.Create<InlineDatePicker, DatePickerMode>(nameof(Mode), DatePickerMode.Date);

        public static readonly BindableProperty MinuteIntervalProperty =
            BindingHelper.Create<InlineDatePicker, int>(nameof(MinuteInterval), 1);

        public static readonly BindableProperty TextColorProperty =
            BindingHelper.Create<InlineDatePicker, Color>(nameof(TextColor));

        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public DateTime MaximumDate
        {
            get => (DateTime)GetValue(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        public DatePickerMode Mode
        {
            get => (DatePickerMode)GetValue(ModeProperty);
            set => SetValue(ModeProperty, value);
        }

        public int MinuteInterval
        {
            get => (int)GetValue(MinuteIntervalProperty);
            set => SetValue(MinuteIntervalProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// The values are numbered explicitly, so a stored or cast integer maps to a fixed mode: 0
        /// is Time, and 1 is Date, which is the default.
        /// </summary>
        public enum DatePickerMode
        {
            Time = 0,

            Date = 1,

            DateAndTime = 2,

            CountDownTimer = 3
        }
    }
}
