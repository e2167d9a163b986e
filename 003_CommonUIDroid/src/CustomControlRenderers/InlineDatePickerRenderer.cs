/*
 * Shows an InlineDatePicker as the project's native DateTimePicker embedded in the page. The
 * picker is built from the element's date, limits, mode and minute interval. Later property
 * changes are copied across one by one, and dates chosen on the picker are written back into the
 * element.
 */
using Android.Content;
using Android.Views;
using Common.UI.CustomControls;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidPicker = Common.UI.Droid.CustomNativeControl.DateTimePicker;
namespace Common.UI.Droid.CustomControlRenderers
{
    public class InlineDatePickerRenderer : ViewRenderer<InlineDatePicker, ViewGroup>
    {
        #region Constructor
        public InlineDatePickerRenderer(Context context) : base(context) { }
        #endregion
        #region Overrides methods
        protected override void OnElementChanged(ElementChangedEventArgs<InlineDatePicker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // Every setting is copied from the element at creation, so the picker starts in
                // step with it.
                SetNativeControl(new AndroidPicker(Context) { Date = Element.Date, MinimumDate = Element.MinimumDate, MaximumDate = Element.MaximumDate, DatePickerMode = Element.Mode, MinutesInterval = Element.MinuteInterval });
                var picker = Control as AndroidPicker;
                picker.ValueChangedHandler += Handle_ValueChangedHandler;
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The switch keys on nameof values, which are the bare property names such as "Date"
            // that Forms reports in PropertyName.
            var picker = Control as AndroidPicker;
            switch (e.PropertyName)
            {
                case nameof(Element.Date):
                    picker.Date = Element.Date;
                    break;
                case nameof(Element.MinimumDate):
                    picker.MinimumDate = Element.MinimumDate;
                    break;
                case nameof(Element.MaximumDate):
                    picker.MaximumDate = Element.MaximumDate;
                    break;
                case nameof(Element.Mode):
                    picker.DatePickerMode = Element.Mode;
                    // After a mode change, the date, limits and interval are assigned to the
                    // picker again.
                    ReInitSettings();
                    break;
                case nameof(Element.MinuteInterval):
                    picker.MinutesInterval = Element.MinuteInterval;
                    break;
                case nameof(Element.IsVisible):
                    // Gone also frees the space the picker took.
                    picker.Visibility = Element.IsVisible ? ViewStates.Visible : ViewStates.Gone;
                    break;
            }
        }
        #endregion
        #region Event handling
        void Handle_ValueChangedHandler(object sender, DateTime e)
        {
            // Writing the element raises its Date property change, and the Date case above then
            // assigns the same value back to the picker.
            Element.Date = e;
        }
        #endregion
        #region Helpers methods
        void ReInitSettings()
        {
            var picker = Control as AndroidPicker;
            picker.Date = Element.Date;
            picker.MinimumDate = Element.MinimumDate;
            picker.MaximumDate = Element.MaximumDate;
            picker.MinutesInterval = Element.MinuteInterval;
        }
        #endregion
    }
}
