/*
 * Display-only row that pairs the base caption and error with a change-notifying text value.
 */
namespace NordaTia.ViewModels.MyProfile
{
    public class RowTextViewModel : LabeledLayoutViewModel
    {
        #region -- Private helpers --

        private string _text;

        #endregion

        #region -- Public properties --

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        #endregion
    }
}
