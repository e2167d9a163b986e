
/*
 * Base row model that shows either a caption label or an error text, never both: a non-blank
 * ErrorText hides the label.
 */
namespace NordaTia.ViewModels.MyProfile
{
    public class LabeledLayoutViewModel : BaseRowViewModel
    {
        #region -- Private helpers --

        private string _labelText;
        private string _errorText;

        #endregion

        #region -- Public properties --

        public string LabelText
        {
            get => _labelText;
            set => SetProperty(ref _labelText, value);
        }

        public string ErrorText
        {
            get => _errorText;
            set
            {
                if (SetProperty(ref _errorText, value))
                {
                    // Both visibility properties are computed from ErrorText, so bindings learn of
                    // the swap only through these raises.
                    OnPropertyChanged(nameof(IsLabelVisible));
                    OnPropertyChanged(nameof(IsErrorVisible));
                }
            }
        }

        /// <summary>
        /// Virtual, so derived rows can add conditions or hide the label entirely.
        /// </summary>
        public virtual bool IsLabelVisible => !IsErrorVisible;

        public bool IsErrorVisible => !string.IsNullOrWhiteSpace(ErrorText);

        #endregion
    }
}
