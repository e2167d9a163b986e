/*
 * Renders an ExtendedEntry as an Android edit text that can show a digit mask, take input from a
 * custom on-screen keyboard, highlight its text and apply a custom font, padding, border, colors,
 * alignment, icon and ellipsis. OnElementChanged applies every setting once, and
 * OnElementPropertyChanged reapplies the one tied to a changed property. Masked input runs through
 * the text watcher callbacks: the mask characters are stripped, the digit count is checked against
 * the X slots, and the mask is laid back over the digits. _isUpdating keeps those edits from
 * re-entering the watcher, and the two cursor flags are set by focus changes and by typing in the
 * prefix, then cleared by CombineWithMask.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Droid.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedEntryRenderer : EntryRenderer, ITextWatcher
    {
        #region Constants

        /// <summary>
        /// Symbol the custom keyboard sends for a backspace; any other non-empty symbol is inserted
        /// at the cursor.
        /// </summary>
        private const string KeyboardDelete = "DEL";

        #endregion Constants

        #region Private fields

        /// <summary>
        /// True while AfterTextChanged edits the text, so the watcher calls those edits raise
        /// return at once instead of reformatting recursively.
        /// </summary>
        private bool _isUpdating;
        /// <summary>
        /// Set on each focus change of a masked entry; tells CombineWithMask to place a cursor that
        /// sits in the prefix after the entered digits rather than right after the prefix.
        /// </summary>
        private bool _isNeedMoveCursorToEnd;
        /// <summary>
        /// Set when an edit happens with the cursor inside the mask prefix; CombineWithMask then
        /// puts the cursor right after the prefix.
        /// </summary>
        private bool _isNeedMoveCursorToStart;
        /// <summary>
        /// Mask in which each 'X' is a digit slot and every other character is a fixed symbol; null
        /// or empty turns masking off.
        /// </summary>
        private string _mask;
        /// <summary>
        /// Digits-only text from the last accepted edit, restored when a new edit holds more digits
        /// than the mask has slots.
        /// </summary>
        private string _oldValidText;

        #endregion Private fields

        #region Properies

        /// <summary>
        /// Fixed characters before the first 'X', e.g. "(" for the mask "(XXX) XXX"; empty when the
        /// mask starts with 'X'.
        /// </summary>
        private string MaskPrefix => _mask?.Substring(0, _mask.IndexOf('X'));

        #endregion Properies

        #region Constructor

        public ExtendedEntryRenderer(Context context) : base(context)
        {
        }

        #endregion Constructor

        #region Private properties

        private ExtendedEntry Entry => (ExtendedEntry) Element;

        /// <summary>
        /// CreateNativeControl builds the control as CustomEditText, so this cast yields it once
        /// the control exists.
        /// </summary>
        private CustomEditText Control => base.Control as CustomEditText;

        #endregion Private properties

        #region ITextWatcher implementation

        /// <summary>
        /// Normalizes a masked entry after each edit and pushes the formatted text to the element.
        /// Example with mask "(XXX) XXX" (6 slots): typing 4 after the 2 in "(12X) XXX" gives
        /// "(124X) XXX", which is stripped to "124" and masked again as "(124) XXX"; a seventh
        /// digit is refused and the previous six come back.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            if (_isUpdating || string.IsNullOrEmpty(_mask))
                return;

            _isUpdating = true;

            StripMaskChars(s);

            // The right side counts the 'X' slots: the mask length minus its length with every 'X'
            // removed.
            if (s.Length() > _mask.Length - _mask.Replace($"{'X'}", string.Empty).Length)
                s.Replace(0, s.Length(), _oldValidText);

            _oldValidText = s.ToString();

            // An empty, unfocused field gets no mask and stays blank; once focused, even empty
            // text shows the mask with its placeholders.
            if (s.Length() > 0 || Control.IsFocused)
                CombineWithMask(s);

            ((IElementController) Element).SetValueFromRenderer(Xamarin.Forms.Entry.TextProperty, s.ToString());

            _isUpdating = false;
        }

        /// <summary>
        /// Runs before AfterTextChanged for the same edit; it forwards the raw text to the element
        /// and records whether the cursor was inside the mask prefix, unless a focus-driven cursor
        /// move is already pending.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            if (_isUpdating)
                return;

            // When both the element and the control are empty, nothing is forwarded.
            if (string.IsNullOrEmpty(Entry.Text) && s.Length() == 0)
                return;

            if (!string.IsNullOrEmpty(_mask) && Control.SelectionStart < MaskPrefix.Length && !_isNeedMoveCursorToEnd)
                _isNeedMoveCursorToStart = true;

            ((IElementController) Element).SetValueFromRenderer(Xamarin.Forms.Entry.TextProperty, s.ToString());
        }

        #endregion ITextWatcher implementation

        #region Overrides EntryRenderer

        /// <summary>
        /// Applies every visual and input setting once for the new element; each Set method here is
        /// also called alone from OnElementPropertyChanged.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            SetFont();
            SetPadding();
            SetTextAlignment();
            SetBorderColor();
            // SetColor runs after SetFont, so its enabled and disabled color list replaces the
            // plain color SetFont may set.
            SetColor();
            // SetMask clears the control when a mask is set, so SetText right after it writes the
            // element text into an empty field.
            SetMask();
            SetText();
            SetEllipsize();
            SetImageSource(Control);

            if (Control != null)
            {
                // Done action key, and the next line turns off the full-screen extract editor.
                Control.ImeOptions = ImeAction.Done;
                Control.ImeOptions |= ImeAction.FlagNoExtractUi;
                // With a custom keyboard the system soft keyboard must not open on focus.
                Control.ShowSoftInputOnFocus = !Entry.HasCustomKeyboard;

                // Top and bottom padding are zeroed after SetPadding has run, so at creation only
                // the custom left and right padding remain.
                Control.SetPadding(Control.PaddingLeft, 0, Control.PaddingRight, 0);

                // Numeric keyboards also accept a sign and a decimal point.
                if (Element.Keyboard == Keyboard.Numeric)
                    Control.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;

                // Blocks the text selection action mode, and with it the copy and paste menu.
                Control.IsActionModeDisabled = Entry.IsPasteActionDisabled;
            }
        }

        /// <summary>
        /// Marker span laid over the selection in CombineWithMask so the cursor position follows
        /// the inserted mask characters.
        /// </summary>
        public class SelectSpan : Java.Lang.Object { }

        /// <summary>
        /// Edit text that can refuse the text selection action mode and keeps its typeface while
        /// the input is a password.
        /// </summary>
        private class CustomEditText : FormsEditText
        {
            public CustomEditText(Context context) : base(context)
            {
            }

            public bool IsActionModeDisabled { get; set; }

            public override ActionMode StartActionMode(ActionMode.ICallback callback)
            {
                if (!IsActionModeDisabled)
                {
                    return base.StartActionMode(callback);
                }

                // Returning null starts no action mode, so no selection toolbar appears.
                return null;
            }

            public override ActionMode StartActionMode(ActionMode.ICallback callback, ActionModeType type)
            {
                if (!IsActionModeDisabled)
                {
                    return base.StartActionMode(callback, type);
                }

                return null;
            }

            /// <summary>
            /// Typeface changes are dropped while the input type carries the password variation
            /// flag.
            /// </summary>
            public override void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style)
            {
                if (InputType.HasFlag(InputTypes.TextVariationPassword))
                {
                    return;
                }

                base.SetTypeface(tf, style);
            }
        }

        protected override FormsEditText CreateNativeControl()
        {
            return new CustomEditText(Context);
        }

        /// <summary>
        /// Reapplies only the setting tied to the changed property; the first match in the chain
        /// wins, and a font change returns early.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ExtendedEntry.FontProperty.PropertyName)
            {
                SetFont();
                return;
            }

            if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                if (Entry.IsFocused)
                {
                    if (Context.GetSystemService(Context.InputMethodService) is InputMethodManager inputManager)
                    {
                        if (Entry.HasCustomKeyboard)
                        {
                            inputManager.HideSoftInputFromWindow(WindowToken, HideSoftInputFlags.None);
                        }
                        else
                        {
                            inputManager.ShowSoftInput(Control, ShowFlags.Forced);
                        }
                    }
                }

                // Reassigning the same text runs the watcher again, so the mask is redrawn on each
                // focus change: on focus it shows with the cursor after the entered digits, and on
                // focus loss an empty field drops it.
                if (!string.IsNullOrEmpty(_mask))
                {
                    _isNeedMoveCursorToEnd = true;
                    Control.Text = Control.Text;
                }
            }
            else if (e.PropertyName == ExtendedEntry.XAlignProperty.PropertyName)
            {
                SetTextAlignment();
            }
            else if (e.PropertyName == ExtendedEntry.PaddingProperty.PropertyName ||
                     e.PropertyName == ExtendedEntry.UseCustomPaddingProperty.PropertyName)
            {
                SetPadding();
            }
            else if (e.PropertyName == ExtendedEntry.HasCustomKeyboardProperty.PropertyName)
            {
                Control.ShowSoftInputOnFocus = !Entry.HasCustomKeyboard;
            }
            else if (e.PropertyName == ExtendedEntry.BorderColorProperty.PropertyName ||
                     e.PropertyName == ExtendedEntry.BorderWidthProperty.PropertyName ||
                     e.PropertyName == ExtendedEntry.BorderCornerRadiusProperty.PropertyName ||
                     e.PropertyName == ExtendedEntry.AndroidShapeColorProperty.PropertyName ||
                     e.PropertyName == ExtendedEntry.UseAndroidCustomShapeProperty.PropertyName ||
                     e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName ||
                     e.PropertyName == VisualElement.IsEnabledProperty.PropertyName ||
                     e.PropertyName == ExtendedEntry.DisabledBackgroudColorProperty.PropertyName)
            {
                SetBorderColor();
            }
            else if (e.PropertyName == ExtendedEntry.ImageSourceProperty.PropertyName)
            {
                SetImageSource(Control);
            }
            else if (e.PropertyName == Xamarin.Forms.Entry.TextColorProperty.PropertyName ||
                     e.PropertyName == ExtendedEntry.DisableTextColorProperty.PropertyName)
            {
                SetColor();
            }
            else if (Entry.HasCustomKeyboard &&
                     (e.PropertyName == ExtendedEntry.IsSelectedTextProperty.PropertyName ||
                      e.PropertyName == Xamarin.Forms.Entry.TextProperty.PropertyName))
            {
                // Text and highlight are pushed to the control from here only while a custom
                // keyboard is in use.
                SetText();
            }
            else if (e.PropertyName == ExtendedEntry.SymbolEnteredProperty.PropertyName &&
                     Control.Text != null &&
                     Entry.SymbolEntered != null)
            {
                // Custom keyboard input: the symbol is applied at the cursor, and the result
                // replaces the text only if the Validator accepts it or none is set. Example: text
                // "12" with the cursor at 1 becomes "2" with the cursor at 0 for "DEL", or "152"
                // with the cursor at 2 for "5".
                var selectionStart = Control.SelectionStart;
                var text = Control.Text;

                if (Entry.SymbolEntered != string.Empty)
                {
                    if (Entry.SymbolEntered == KeyboardDelete)
                    {
                        if (selectionStart > 0)
                            text = text.Remove(selectionStart = selectionStart - 1, 1);
                    }
                    else
                    {
                        text = text.Insert(selectionStart++, Entry.SymbolEntered);
                    }

                    if (Entry.Validator == null || Entry.Validator.Validate(text))
                    {
                        Control.Text = text;
                        Entry.Text = text;
                        // Min keeps the cursor inside the text.
                        Control.SetSelection(Math.Min(selectionStart, Control.Text.Length));
                    }
                }
                else if (selectionStart == 0)
                {
                    // An empty symbol moves a cursor that sits at the start to the end of the
                    // text.
                    Control.SetSelection(Control.Text.Length);
                }

                // Clearing the symbol lets the same key be sent again as a new change; the change
                // this raises fails the non-null test above and does no work.
                Entry.SymbolEntered = null;
                Control.RequestFocus();
            }
            else if (e.PropertyName == ExtendedEntry.MaskProperty.PropertyName)
            {
                SetMask();
            }
            else if (e.PropertyName == ExtendedEntry.EllipsizePaceholderProperty.PropertyName)
            {
                SetEllipsize();
            }
        }

        /// <summary>
        /// Shows the element text, with a background highlight over all of it when IsSelectedText
        /// is set and the text is not empty.
        /// </summary>
        private void SetText()
        {
            if (string.IsNullOrEmpty(Entry.Text) || !Entry.IsSelectedText)
            {
                Control.Text = Entry.Text;
                return;
            }

            var ss = new SpannableStringBuilder(Entry.Text);
            ss.SetSpan(new BackgroundColorSpan(AppResources.Colors.HighlightColorText.ToAndroid()), 0, Entry.Text.Length,
                SpanTypes.ExclusiveExclusive);

            Control.TextFormatted = ss;
        }

        #endregion Overrides EntryRenderer

        #region Private methods

        /// <summary>
        /// Loads the bitmap through the file image handler, without returning to the calling
        /// context.
        /// </summary>
        private async Task<Bitmap> GetBitmapAsync(ImageSource source)
        {
            var handler = new FileImageSourceHandler();
            var bmp = await handler.LoadImageAsync(source, Context).ConfigureAwait(false);
            return bmp;
        }

        /// <summary>
        /// Puts the element image at the right edge of the field, 10 pixels from the text; a null
        /// source leaves the current drawables as they are.
        /// </summary>
        private async void SetImageSource(FormsEditText targetButton)
        {
            var source = Entry.ImageSource;
            if (source == null)
                return;

            // ConfigureAwait(true) resumes on the calling context before the view is touched.
            using (var bitmap = await GetBitmapAsync(source).ConfigureAwait(true))
            {
                try
                {
                    if (bitmap != null)
                    {
                        using (var drawable = new BitmapDrawable(bitmap))
                        {
                            targetButton.CompoundDrawablePadding = 10;
                            // Compound drawables need explicit bounds; the image keeps its
                            // intrinsic size.
                            drawable.SetBounds(0, 0, drawable.IntrinsicWidth, drawable.IntrinsicHeight);
                            targetButton.SetCompoundDrawables(null, null, drawable, null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Center centers both ways; Start and End align left and right and center vertically.
        /// </summary>
        private void SetTextAlignment()
        {
            switch (Entry.XAlign)
            {
                case Xamarin.Forms.TextAlignment.Center:
                    Control.Gravity = GravityFlags.Center;
                    break;
                case Xamarin.Forms.TextAlignment.End:
                    Control.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                    break;
                case Xamarin.Forms.TextAlignment.Start:
                    Control.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                    break;
            }
        }

        /// <summary>
        /// A non-default font is used only if it converts to a typeface; the default font maps to
        /// the system font of size 17, and the text size always comes from the element font, in
        /// dip.
        /// </summary>
        private void SetFont()
        {
            var tf = Entry.Font.ToTypeface();
            if (Entry.Font != Font.Default && tf != null)
            {
                Control.Typeface = tf;
            }
            else if (Entry.Font == Font.Default)
            {
                Control.Typeface = Font.SystemFontOfSize(17d).ToTypeface();
            }
            
            if (Entry.UseAndroidCustomShape)
                Control.SetTextColor(Entry.TextColor.ToAndroid());

            Control.SetTextSize(ComplexUnitType.Dip, (float)Entry.Font.FontSize);
        }

        /// <summary>
        /// Custom padding is applied only when UseCustomPadding is set, and font padding is then
        /// turned off so the text sits exactly inside it.
        /// </summary>
        private void SetPadding()
        {
            if (!Entry.UseCustomPadding)
                return;

            Control.SetPadding((int) Entry.Padding.Left, (int) Entry.Padding.Top, (int) Entry.Padding.Right, (int) Entry.Padding.Bottom);
            Control.SetIncludeFontPadding(false);
        }

        /// <summary>
        /// Replaces the control background with a shape filled with the disabled color when the
        /// entry is disabled and one is set, otherwise the custom shape color or the element
        /// background color, plus the border stroke and corner radius.
        /// </summary>
        private void SetBorderColor()
        {
            using (var shape = new GradientDrawable())
            {
                if (!Entry.IsEnabled && Entry.DisabledBackgroundColor != null)
                {
                    shape.SetColor(Entry.DisabledBackgroundColor.Value.ToAndroid());
                }
                else
                {
                    shape.SetColor(Entry.UseAndroidCustomShape
                        ? Entry.AndroidShapeColor.ToAndroid()
                        : Entry.BackgroundColor.ToAndroid());
                }

                // The width is cast to whole pixels, so 1.5 becomes 1.
                shape.SetStroke((int)Entry.BorderWidth, Entry.BorderColor.ToAndroid());
                shape.SetCornerRadius((float)Entry.BorderCornerRadius);

                Control.Background = shape;
            }
        }

        /// <summary>
        /// The first matching state wins: enabled views use TextColor, all others DisableTextColor.
        /// </summary>
        private void SetColor()
        {
            var enableState = new[] { Android.Resource.Attribute.StateEnabled };
            var disableState = new[] { -Android.Resource.Attribute.StateEnabled };

            Control.SetTextColor(new ColorStateList(new[] { enableState, disableState },
                new[] { (int)Entry.TextColor.ToAndroid(), (int)Entry.DisableTextColor.ToAndroid() }));
        }

        /// <summary>
        /// A non-empty mask clears the control and the last valid text; a null or empty mask turns
        /// masking off and keeps the text.
        /// </summary>
        private void SetMask()
        {
            _mask = Entry.Mask;

            if (string.IsNullOrEmpty(_mask))
                return;

            Control.Text = string.Empty;
            _oldValidText = string.Empty;
        }

        /// <summary>
        /// Reduces masked text to its digits: removes the first occurrence of the prefix, then
        /// walks backward counting non-digits and deletes each run when the digit before it is
        /// reached. Example: "(12X) XXX" loses "(", then the run "X) XXX", leaving "12". Text
        /// without the prefix is left unchanged.
        /// </summary>
        private void StripMaskChars(IEditable text)
        {
            int indexOfFixedMaskChar = text.ToString().IndexOf(MaskPrefix);
            if (indexOfFixedMaskChar < 0)
                return;

            text.Delete(indexOfFixedMaskChar, indexOfFixedMaskChar + MaskPrefix.Length);

            int numberOfDigitsRemoved = 0;

            for (int i = text.Length() - 1; i >= 0; i--)
            {
                if (char.IsDigit(text.CharAt(i)))
                {
                    if (numberOfDigitsRemoved > 0)
                    {
                        text.Delete(i + 1, i + 1 + numberOfDigitsRemoved);

                        numberOfDigitsRemoved = 0;
                    }
                }
                else
                {
                    numberOfDigitsRemoved++;
                }
            }

            // A non-digit run at the very start has no digit before it, so it is removed here.
            if (numberOfDigitsRemoved > 0)
                text.Delete(0, numberOfDigitsRemoved);
        }

        /// <summary>
        /// Lays the mask over a string of digits: each fixed mask character is inserted before the
        /// digit in its slot, the mask tail after the last digit is appended with its 'X'
        /// placeholders, and the cursor is restored. Example: digits "12" with mask "(XXX) XXX"
        /// become "(12X) XXX", ending with maskIndex 3.
        /// </summary>
        private void CombineWithMask(IEditable text)
        {
            var filters = text.GetFilters();
            // Input filters are detached during the inserts so they cannot reject the mask
            // characters, and are restored at the end.
            text.SetFilters(new IInputFilter[0]);

            var selectSpan = new SelectSpan();
            // The span marks the selection so that its bounds shift with the inserts.
            text.SetSpan(selectSpan, Selection.GetSelectionStart(text), Selection.GetSelectionEnd(text), SpanTypes.InclusiveExclusive);

            int maskIndex = 0;

            for (int textIndex = 0; maskIndex < _mask.Length && textIndex < text.Length(); maskIndex++, textIndex++)
            {
                // The inserted character takes the slot at textIndex, so the digit moves one step
                // on and the next iteration reaches it.
                if (_mask[maskIndex] != 'X')
                    text.Insert(textIndex, $"{_mask[maskIndex]}");
            }

            if (maskIndex < _mask.Length)
                text.Insert(maskIndex, _mask.Substring(maskIndex));

            // Text that runs past the mask length is cut back here.
            if (text.Length() > _mask.Length)
                text.Delete(_mask.Length - 1, text.Length());

            if (_isNeedMoveCursorToStart)
            {
                Selection.SetSelection(text, MaskPrefix.Length, MaskPrefix.Length);
            }
            else if (text.GetSpanStart(selectSpan) < MaskPrefix.Length)
            {
                // A cursor that fell inside the prefix goes right after it, or after the entered
                // digits when a focus change asked for that; in the example above this is position
                // 3.
                int selection = _isNeedMoveCursorToEnd ? Math.Max(maskIndex, MaskPrefix.Length) : MaskPrefix.Length;
                Selection.SetSelection(text, selection, selection);
            }
            else
            {
                Selection.SetSelection(text, text.GetSpanStart(selectSpan), text.GetSpanEnd(selectSpan));
            }

            // Both flags are cleared so the next edit starts with no pending cursor move.
            _isNeedMoveCursorToEnd = false;
            _isNeedMoveCursorToStart = false;

            text.RemoveSpan(selectSpan);
            text.SetFilters(filters);
        }

        /// <summary>
        /// Truncates overflowing text with an ellipsis at the end when EllispsizePlaceholder is
        /// set.
        /// </summary>
        private void SetEllipsize()
        {
            Control.Ellipsize = Entry.EllispsizePlaceholder ? TextUtils.TruncateAt.End : null;
        }

        #endregion Private methods
    }
}
