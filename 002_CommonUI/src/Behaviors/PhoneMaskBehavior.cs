/*
 * Keeps an Entry's text shaped like Mask, where each NumberSymbol marks a digit slot and every
 * other character is a literal. OnTextChanged reduces the old text to bare digits with GetPhone,
 * applies the insert, delete or selection replacement at the digit index from GetPositionInPhone,
 * and rebuilds the display with Combine. Writing that result back raises TextChanged again, and
 * that second pass only resets _isInternalChange and restores _cursorPosition.
 */
using System;
using System.Linq;
using System.Text;
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.Behaviors
{
    public class PhoneMaskBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Placeholder character in Mask that stands for one digit; changing it does not reformat
        /// text already shown.
        /// </summary>
        public char NumberSymbol { get; set; } = 'X';

        public static readonly BindableProperty MaskProperty = BindingHelper.Create<PhoneMaskBehavior, string>(
            nameof(Mask), null, null, BindingMode.Default);
        public string Mask
        {
            get => (string)GetValue(MaskProperty);
            // Clears text formatted for the previous mask; bindings set MaskProperty directly and
            // skip this clearing.
            set
            {
                SetValue(MaskProperty, value);
                if (_entry != null)
                {
                    _entry.Text = string.Empty;
                }
            }
        }

        private Entry _entry;
        /// <summary>
        /// Set just before the behavior writes Text itself, so the TextChanged that write raises is
        /// taken as an echo and the flag is reset there.
        /// </summary>
        private bool _isInternalChange;
        private int _cursorPosition;

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            _entry = bindable;
            bindable.TextChanged += OnTextChanged;
            bindable.Focused += OnFocused;
            bindable.Unfocused += OnUnfocused;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.Unfocused -= OnUnfocused;
            bindable.Focused -= OnFocused;
            bindable.TextChanged -= OnTextChanged;
            _entry = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!_isInternalChange && !string.IsNullOrEmpty(Mask))
            {
                _cursorPosition = _entry.CursorPosition;
                var text = e.NewTextValue ?? string.Empty;
                var oldText = e.OldTextValue ?? string.Empty;
                if (_entry.SelectionLength == 0)
                {
                    if (text.Length > oldText.Length)
                    {
                        // Growth past the full mask length is refused by keeping the old text.
                        if (e.NewTextValue?.Length > Mask.Length)
                        {
                            //Prevent input phone characters more than phone mask
                            text = oldText;
                        }
                        else
                        {
                            // The inserted run is read from the cursor onward and kept to digits,
                            // then placed into the bare digits at the matching digit index.
                            var newPhoneSyms = RemoveExtraSymbols(e.NewTextValue.Substring(_cursorPosition, text.Length - oldText.Length));
                            var oldPhone = GetPhone(oldText);

                            var newPhone = oldPhone.Insert(GetPositionInPhone(_cursorPosition), newPhoneSyms);
                            // A blank old value means the whole new text is parsed again, with the
                            // literal prefix removed first so digits inside it, such as the 1 in
                            // '+1 (', are not counted.
                            if (string.IsNullOrWhiteSpace(e.OldTextValue))
                            {
                                newPhone = string.Join(string.Empty, (MaskPrefix.Length > 0 ? e.NewTextValue.Replace(MaskPrefix, string.Empty) : e.NewTextValue).Where(char.IsDigit));
                            }

                            text = Combine(newPhone);

                            // The cursor skips literals after the insert point, then moves by the
                            // growth, capped at the text end. E.g. mask '+1 (XXX) XXX-XXXX', old
                            // '+1 (555', cursor 7, typing 1: Combine gives '+1 (555) 1', the
                            // cursor skips ') ' to 9 and ends at min(12, 10) = 10.
                            while (_cursorPosition < Mask.Length && Mask[_cursorPosition] != NumberSymbol)
                            {
                                _cursorPosition++;
                            }

                            _cursorPosition = Math.Min(_cursorPosition + text.Length - oldText.Length, text.Length);
                        }
                    }
                    else if (text.Length > 0)
                    {
                        //Delete pressed
                        var oldPhone = GetPhone(oldText);
                        _cursorPosition--;
                        // Walks back to the nearest digit slot, so deleting a literal removes the
                        // digit before it; with the mask above and cursor 8, it passes ')' at 7
                        // and removes the third digit.
                        while(_cursorPosition >= 0 && Mask[_cursorPosition] != NumberSymbol)
                        {
                            _cursorPosition--;
                        }
                        if (_cursorPosition >= 0)
                        {
                            var newPhone = oldPhone.Remove(GetPositionInPhone(_cursorPosition), 1);
                            if (string.IsNullOrEmpty(newPhone))
                            {
                                // With no digits left, a focused field keeps the prefix and an
                                // unfocused one goes empty.
                                text = _entry.IsFocused ? MaskPrefix : newPhone;
                                _cursorPosition = text?.Length ?? 0;
                            }
                            else
                            {
                                text = Combine(newPhone);
                            }
                        }
                        else
                        {
                            // No digit slot lies before the cursor, so the prefix deletion is
                            // undone and the cursor goes from -1 back to 0.
                            text = oldText;
                            _cursorPosition++;
                        }
                    }
                }
                else
                {
                    // With a selection, the typed run is the selection length minus how much the
                    // text shrank; the selected digit slots are removed and the typed digits put
                    // in their place.
                    var newPhoneSyms = RemoveExtraSymbols(text.Substring(_cursorPosition, _entry.SelectionLength - (oldText.Length - text.Length)));
                    var oldPhone = GetPhone(oldText);

                    var from = GetPositionInPhone(_cursorPosition);
                    var selectedLength = GetPositionInPhone(_cursorPosition + _entry.SelectionLength) - from;
                    oldPhone = oldPhone.Remove(from, selectedLength);
                    var newPhone = oldPhone.Insert(from, newPhoneSyms);
                    text = Combine(newPhone);
                    _cursorPosition += +newPhoneSyms.Length;
                    _entry.ClearValue(Entry.SelectionLengthProperty);

                }

                if (text != _entry.Text)
                {
                    _isInternalChange = true;
                    _entry.Text = text;
                }
            }
            else
            {
                _isInternalChange = false;
                if (!string.IsNullOrEmpty(_entry.Text) && _entry.IsFocused)
                {
                    Device.BeginInvokeOnMainThread(() => _entry.CursorPosition = _cursorPosition);
                }
            }
        }

        private void OnUnfocused(object sender, FocusEventArgs e)
        {
            // Leaving a field that holds only the prefix empties it; the flag keeps that write
            // from being reformatted.
            if (_entry.Text == MaskPrefix)
            {
                _isInternalChange = true;
                _entry.Text = string.Empty;
            }
        }

        private void OnFocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(_entry.Text))
            {
                _isInternalChange = true;
                _cursorPosition = MaskPrefix.Length;
                _entry.Text = MaskPrefix;
            }
        }

        private string MaskPrefix => Mask.Substring(0, Mask.IndexOf(NumberSymbol));


        /// <summary>
        /// Bare digits of text: only digit characters sitting on a NumberSymbol slot are kept, e.g.
        /// '+1 (555) 1' gives '5551'.
        /// </summary>
        private string GetPhone(string text)
        {
            if (string.IsNullOrEmpty(Mask))
            {
                return text;
            }

            var result = new StringBuilder();
            for (var i = 0; i < text.Length && i < Mask.Length; i++)
            {
                if (Mask[i] == NumberSymbol && char.IsDigit(text[i]))
                {
                    result.Append(text[i]);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Lays digits into the slots in order with literals between them, stopping when digits run
        /// out, so '555' gives '+1 (555' without the ')'; digits beyond the last slot are dropped.
        /// </summary>
        private string Combine(string text)
        {
            if (string.IsNullOrEmpty(Mask))
            {
                return text;
            }

            var result = new StringBuilder();
            for (int idx = 0, i = 0; idx < Mask.Length && i < text.Length; idx++)
            {
                if (Mask[idx] == NumberSymbol)
                {
                    result.Append(text[i++]);
                }
                else
                {
                    result.Append(Mask[idx]);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Number of digit slots before a text position, which is the matching index in the bare
        /// digits; the position must not exceed Mask.Length.
        /// </summary>
        private int GetPositionInPhone(int textPosition)
        {
            return Mask.Substring(0, textPosition).Count(x => x == NumberSymbol);
        }

        private string RemoveExtraSymbols(string phone)
        {
            return new string(phone.Where(x => char.IsDigit(x)).ToArray());
        }
    }
}
