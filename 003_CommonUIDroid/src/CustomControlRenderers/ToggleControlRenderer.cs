/*
 * Shows a ToggleControl as a native Android CheckBox and keeps the two in step both ways. Changes
 * to the element's Checked are pushed into the box, and changes to the box are written back into
 * the element. The box is rebuilt for every new element and tinted with OnTintColor. Its handler
 * is detached on element change and on Dispose.
 */
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.Content;
using Android.Widget;
using Common.UI.CustomControls;
using System;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
namespace Common.UI.Droid.CustomControlRenderers
{
    public class ToggleControlRenderer : ViewRenderer
    {
        #region Private fields
        /// <summary>
        /// Tells the first Dispose entry apart from the nested call made by base.Dispose().
        /// </summary>
        bool _disposeLaunched;
        CheckBox _nativeCheckBox;
        ToggleControl _toggle;
        #endregion
        #region Constructor
        public ToggleControlRenderer(Android.Content.Context context) : base(context) { }
        #endregion
        #region Overrides methods
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            // The old box stops writing into the old element; with no new element no box is made.
            if (_nativeCheckBox != null)
                _nativeCheckBox.CheckedChange -= OnCheckedChange;
            if (e.NewElement == null)
                return;
            // _toggle is stored before GetNativeCheckBox runs, because that method reads its
            // Checked and OnTintColor.
            _toggle = (ToggleControl)Element;
            _nativeCheckBox = GetNativeCheckBox();
            _nativeCheckBox.CheckedChange += OnCheckedChange;
            SetNativeControl(_nativeCheckBox);
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == ToggleControl.CheckedProperty.PropertyName)
            {
                _nativeCheckBox.Checked = _toggle.Checked;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (!_disposeLaunched)
            {
                // The handler is detached only on the first entry; the nested call goes to the
                // else branch.
                _nativeCheckBox.CheckedChange -= OnCheckedChange;
                _disposeLaunched = true;
                // This call Dispose(false) and call again Dispose(true)
                base.Dispose();
            }
            else
                // Deliberately dispose managed resources.
                base.Dispose(true);
        }
        #endregion
        #region Private Helpers
        CheckBox GetNativeCheckBox()
        {
            // One state, enabled, is mapped to one color, so enabled boxes take OnTintColor.
            int[] enabledStates = new[] { global::Android.Resource.Attribute.StateEnabled };
            int[][] states = new[] { enabledStates };
            int[] colors = new[] { (int)_toggle.OnTintColor.ToAndroid() };
            CheckBox checkBox = new CheckBox(Context) { Checked = _toggle.Checked };
            // Tint lists need API 21 or later; older versions use the toggle_control drawable as
            // the background instead.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                checkBox.ButtonTintList = new ColorStateList(states, colors);
            else
                checkBox.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.toggle_control);
            checkBox.SetPadding(0, 0, 0, 0);
            return checkBox;
        }
        void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            // Reads the box directly rather than the event args; both hold the new state.
            _toggle.Checked = _nativeCheckBox.Checked;
        }
        #endregion
    }
}
