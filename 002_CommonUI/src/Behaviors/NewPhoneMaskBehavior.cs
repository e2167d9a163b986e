/*
 * Formats phone input in an Entry against a mask whose 'X' characters are digit slots and whose
 * other characters are literals. On focus an empty entry gets the literal prefix before the first
 * 'X'. On each text change the digits after that prefix are poured into the mask, and the result
 * is cut at the first unfilled slot. On unfocus an entry with no such digits is emptied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Common.UI.Behaviors
{
    public class NewPhoneMaskBehavior : Behavior<Entry>
    {
        private string _mask = string.Empty;
        private Entry _attachedEntry;

        public string Mask
        {
            get => _mask;
            set
            {
                // Only replacing a non-empty mask clears the text, since digits laid out for the
                // old literals would not fit the new ones; the first assignment leaves the text
                // alone.
                if (!string.IsNullOrEmpty(Mask) && _mask != value)
                    _attachedEntry.Text = null;

                _mask = value;
            }
        }

        /// <summary>
        /// For mask "+1 XXX-XXXX" this is "+1", with the trailing space trimmed.
        /// </summary>
        private string MaskPrefix
        {
            get => Mask.Substring(0, Mask.IndexOf('X')).Trim();
        }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            _attachedEntry = entry;
            entry.Focused += EntryFocusedHandler;
            entry.Unfocused += EntryUnfocusedHandler;
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.Focused -= EntryFocusedHandler;
            entry.Unfocused -= EntryUnfocusedHandler;
            entry.TextChanged -= OnTextChanged;
            _attachedEntry = null;
            base.OnDetachingFrom(entry);
        }

        private void EntryFocusedHandler(object sender, EventArgs e)
        {
            if (sender is Entry entry && string.IsNullOrWhiteSpace(entry.Text))
                entry.Text = MaskPrefix;
        }

        private void EntryUnfocusedHandler(object sender, EventArgs e)
        {
            // This stops a lone prefix such as "+1" from being left behind.
            if (sender is Entry entry && !GetMainPartDigits(entry.Text).Any())
                entry.Text = null;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            if (sender is Entry entry && !string.IsNullOrWhiteSpace(Mask) && !string.IsNullOrWhiteSpace(entry.Text) && args.NewTextValue != args.OldTextValue)
            {
                StringBuilder maskedOutputText = new StringBuilder(Mask);
                foreach (var digit in GetMainPartDigits(args))
                {
                    var placeholderPos = maskedOutputText.ToString().IndexOf('X');

                    if (placeholderPos >= 0)
                        maskedOutputText[placeholderPos] = digit;
                }

                // For example, digits 4 and 5 in "+1 XXX-XXXX" fill to "+1 45X-XXXX". Cutting
                // there drops the trailing literals too, giving "+1 45".
                var additionalCharPos = maskedOutputText.ToString().IndexOf('X');
                if (additionalCharPos >= 0)
                    maskedOutputText.Remove(additionalCharPos, maskedOutputText.Length - additionalCharPos);

                entry.Text = maskedOutputText.ToString();
            }
        }

        private IEnumerable<char> GetMainPartDigits(TextChangedEventArgs args)
        {
            var result = GetMainPartDigits(args.NewTextValue);

            // True when only a trailing literal was deleted, e.g. "+1 456-" to "+1 456".
            var isBackspaceKeyPressed = args.OldTextValue != null && args.NewTextValue != null && (args.NewTextValue.Length == args.OldTextValue.Length - 1) && args.OldTextValue.StartsWith(args.NewTextValue) && !char.IsDigit(args.OldTextValue.Last());

            if (!isBackspaceKeyPressed)
            {
                return result;
            }
            else
            {
                // The last digit is dropped too, since rebuilding from 4,5,6 would put the "-"
                // straight back; 4,5 gives "+1 45".
                return result.Reverse().Skip(1).Reverse();
            }
        }

        private IEnumerable<char> GetMainPartDigits(string text)
        {
            // Strips the prefix so its own digits, such as the 1 in "+1", are not taken as typed
            // ones. A blank prefix is skipped because string.Replace rejects an empty search
            // string.
            var textWithoutMaskPrefix = !string.IsNullOrWhiteSpace(MaskPrefix) ? text?.Replace(MaskPrefix, string.Empty) : text;

            return textWithoutMaskPrefix?.Where(char.IsDigit) ?? new char[] { };
        }
    }
}
