/*
 * Adapts the Android date picker behind an ExtendedDatePicker so the shown text uses the element's
 * own date format, font size, text colour and a drawable border. SetDate and SetFont are re-run
 * when their properties change, while the border and centred gravity are set only when the element
 * is attached.
 */
using System.ComponentModel;
using Android.Content;
using Android.Util;
using Android.Views;
using Common.Infrastructure.Converters;
using Common.UI.CustomControls;
using Common.UI.Droid.CustomControlRenderers;
using Common.UI.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DatePicker = Xamarin.Forms.DatePicker;

namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedDatePickerRenderer : DatePickerRenderer
    {
        public ExtendedDatePickerRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// A direct cast, so an element of any other picker type throws here; a null element yields
        /// null.
        /// </summary>
        private ExtendedDatePicker Picker => (ExtendedDatePicker) Element;

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            // Null when the renderer is detached, so setup runs only while an element is attached.
            if (Picker != null)
            {
                SetDate();
                SetFont();
                SetBorder();
                Control.Gravity = GravityFlags.Center;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == DatePicker.DateProperty.PropertyName ||
                e.PropertyName == ExtendedDatePicker.DateFormatProperty.PropertyName)
                SetDate();

            if (e.PropertyName == ExtendedDatePicker.FontProperty.PropertyName)
                SetFont();
        }

        private void SetDate()
        {
            // Overwrites the text the base renderer displays with the converter's output, so the
            // element's DateFormat decides how the date appears.
            Control.Text = ApiConverter.ConvertDateTimeToShortString(Picker.Date, Picker.DateFormat);
        }

        private void SetFont()
        {
            // The font size is read as device-independent pixels, so a FontSize of 14 is shown at
            // 14 dip whatever the screen density.
            Control.SetTextSize(ComplexUnitType.Dip, (float) Picker.Font.FontSize);
            Control.SetTextColor(Picker.TextColor.ToAndroid());
        }

        private void SetBorder()
        {
            Control.SetBackgroundResource(Resource.Drawable.date_picker);
        }
    }
}
