/*
 * Editable text row that clears its error on each edit, validates on demand through
 * ValidationHandler, and shows its caption only when text is present and no error is set.
 */
using System;

namespace NordaTia.ViewModels.MyProfile
{
    public class RowTextInputModel : LabeledLayoutViewModel
    {
        #region -- Private helpers --

        private string _text = string.Empty;

        private string _placeholder;

        /// <summary>
        /// int.MaxValue leaves the length effectively unlimited until a limit is set.
        /// </summary>
        private int _maxLength = int.MaxValue;
        #endregion

        #region -- Public properties --

        public virtual string Text
        {
            get => _text;
            set
            {
                // Clearing ErrorText raises the visibility properties only if an error was set.
                // IsLabelVisible is raised explicitly because it also depends on Text.
                if (SetProperty(ref _text, value))
                {
                    ErrorText = null;
                    OnPropertyChanged(nameof(IsLabelVisible));
                }
            }
        }

        public string Placeholder
        {
            get => _placeholder;
            set => SetProperty(ref _placeholder, value);
        }

        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        public Func<string, string> ValidationHandler { private get; set; }

        #endregion

        #region -- Overrides --

        public override bool IsLabelVisible => base.IsLabelVisible && !string.IsNullOrEmpty(Text);

        #endregion

        #region -- Validation --

        public bool IsValid => string.IsNullOrWhiteSpace(ErrorText);

        /// <summary>
        /// Without a handler, ErrorText becomes null and the row counts as valid. A non-blank
        /// result marks the row invalid and hides the label.
        /// </summary>
        public void Validate()
        {
            ErrorText = ValidationHandler?.Invoke(Text);
        }

        #endregion
    }
}
