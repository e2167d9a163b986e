/*
 * State for a labelled text field with an inline error. Validate runs the assigned
 * ValidationHandler on Text and stores the returned message as ErrorText, and any edit to Text
 * clears that error. The floating label shows only when there is text and no error. IsValid is
 * true whenever ErrorText is null or whitespace, so it also reads true before Validate has run.
 */
using System;
using Common.ViewModels;

namespace NordaTia.ViewModels.Shared
{
    public class TextInputViewModel : BaseViewModel
    {
        private string _text = string.Empty;
        private string _placeholder;
        /// <summary>
        /// int.MaxValue means no length limit until a limit is assigned.
        /// </summary>
        private int _maxLength = int.MaxValue;
        private string _labelText;
        private string _errorText;

        public string Text
        {
            get => _text;
            set
            {
                if (SetProperty(ref _text, value))
                {
                    // Clearing the error after an edit makes IsValid true again until the next
                    // Validate call.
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

        public string ErrorText
        {
            get => _errorText;
            set
            {
                if (SetProperty(ref _errorText, value))
                {
                    // Both visibility flags depend on ErrorText, so a change to it announces both
                    // of them.
                    OnPropertyChanged(nameof(IsLabelVisible));
                    OnPropertyChanged(nameof(IsErrorVisible));
                }
            }
        }

        public bool IsErrorVisible => !string.IsNullOrWhiteSpace(ErrorText);

        public string LabelText 
        {
            get => _labelText;
            set => SetProperty(ref _labelText, value);
        }

        public bool IsLabelVisible => !IsErrorVisible && !string.IsNullOrEmpty(Text);

        public Func<string, string> ValidationHandler { private get; set; }

        public Action FocusLostHandler { private get; set; }

        public bool IsValid => string.IsNullOrWhiteSpace(ErrorText);

        public void Validate()
        {
            // With no handler assigned, ErrorText becomes null, which counts as valid.
            ErrorText = ValidationHandler?.Invoke(Text);
        }

        public void ToggleFocusLost()
        {
            // Forwards the view's lost-focus event to the assigned handler; it does nothing if
            // none is set.
            FocusLostHandler?.Invoke();
        }
    }
}
