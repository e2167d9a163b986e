/*
 * Row holding an option's text and a command to change it, with the caption label always hidden.
 */
using System.Windows.Input;

namespace NordaTia.ViewModels.MyProfile
{
    public class RowOptionViewModel : LabeledLayoutViewModel
    {
        #region -- Private helpers --

        private ICommand _changeOptionCommand;

        private string _text;

        #endregion

        #region -- Public properties --

        public ICommand ChangeOptionCommand
        {
            get => _changeOptionCommand;
            set => SetProperty(ref _changeOptionCommand, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        #endregion

        #region -- Overrides --

        /// <summary>
        /// Always false, so only the error text can appear; the raises from the base ErrorText
        /// setter just rebind to this constant.
        /// </summary>
        public override bool IsLabelVisible => false;

        #endregion
    }
}
