/*
 * Password field row that validates on every edit and, when focus leaves, sets a highlight flag
 * from a separate post-check.
 */
using System;

namespace NordaTia.ViewModels.MyProfile
{
    public class RowPasswordInputModel : RowTextInputModel
    {
        #region -- Public methods --

        /// <summary>
        /// On unfocus only PostValidationHandler runs, giving false when it is unset. Otherwise the
        /// normal ValidationHandler fills ErrorText.
        /// </summary>
        public void Validate(bool isUnfocused)
        {
            if (isUnfocused)
            {
                IsHighlight = PostValidationHandler?.Invoke(Text) ?? false;
            }
            else
            {
                Validate();
            }
        }

        #endregion

        #region -- Public properties --

        private string _text;
        public override string Text
        {
            get => _text;
            set
            {
                // Replaces the base setter: instead of clearing ErrorText it revalidates at once.
                // It then clears the highlight until the next unfocus check.
                if (SetProperty(ref _text, value))
                {
                    Validate();
                    IsHighlight = false;
                    OnPropertyChanged(nameof(IsLabelVisible));
                }
            }
        }

        private bool _isHightlight;
        public bool IsHighlight
        {
            get => _isHightlight;
            set => SetProperty(ref _isHightlight, value);
        }

        public Func<string, bool> PostValidationHandler { private get; set; }

        #endregion
    }
}
