/*
 * A checkable list row. ChangeCheck is reached through the lazily created CheckCommand; it flips
 * IsChecked and then runs the externally assigned CheckChangeCommand with Model, so whoever owns
 * the row learns of each toggle.
 */
using System.Windows.Input;
using Common.Infrastructure;
using Common.ViewModels;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Shared
{
    public class CheckableItemViewModel : BaseViewModel
    {
        private bool _isChecked;
        private ICommand _checkCommand;

        public object Model { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        /// <summary>
        /// The base Text is empty and the base Id is 0; subclasses override both to describe their
        /// Model.
        /// </summary>
        public virtual string Text => string.Empty;

        public virtual long Id => 0;

        public ICommand CheckChangeCommand { get; set; }

        public ICommand CheckCommand => _checkCommand ?? (_checkCommand = new ThreadSafeCommand(ChangeCheck));

        public virtual void ChangeCheck()
        {
            IsChecked = !IsChecked;
            CheckChangeCommand?.Execute(Model);
        }
    }
}
