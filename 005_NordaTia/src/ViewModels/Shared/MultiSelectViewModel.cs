/*
 * Base for pages where the user ticks several rows. Items holds the checkable rows.
 * CheckChangeCommand, once assigned to each row's CheckChangeCommand, only marks HasChanges, so a
 * derived page can tell whether anything was toggled.
 */
using System.Collections.Generic;
using NordaTia.Resources;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Shared
{
    public abstract class MultiSelectViewModel : BaseNavigationPageViewModel
    {
        private ICommand _checkChangeCommand;

        private bool _hasChanges;

        private List<CheckableItemViewModel> _items;

        public List<CheckableItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public bool HasChanges
        {
            get => _hasChanges;
            set => SetProperty(ref _hasChanges, value);
        }

        public IEnumerable<long> SelectedItems { get; set; }

        public long AdditionalProperty { get; set; }

        /// <summary>
        /// The command ignores its parameter, which is the row's Model, and nothing in this class
        /// resets HasChanges to false.
        /// </summary>
        public ICommand CheckChangeCommand => _checkChangeCommand ?? (_checkChangeCommand = new Command(() => HasChanges = true));

        protected MultiSelectViewModel()
        {
            IsCancelOnBackButton = true;
        }
    }
}
