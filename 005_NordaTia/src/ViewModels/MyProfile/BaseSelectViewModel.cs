/*
 * Base for profile pages where the user picks one option from a list. Subclasses fill Items and
 * override SelectOption and Save, and DoneCommand saves and then navigates back. CurrentIndexPath
 * finds the first selected option so the list can scroll to it, and it is re-announced whenever
 * Items is replaced.
 */
using Common.Extensions;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Models;
using Core.Extensions;
using NordaTia.Infrastructure;
using NordaTia.Infrastructure.DataServices;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Autofac;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyProfile
{
    public abstract class BaseSelectViewModel : BaseNavigationPageViewModel
    {
        private ICommand _doneCommand;
        private ObservableCollection<object> _items;

        public long SelectedItemId { get; set; } = -1;

        public virtual ObservableCollection<object> Items
        {
            get => _items;
            set 
            {
                if (SetProperty(ref _items, value))
                {
                    OnPropertyChanged(nameof(CurrentIndexPath));
                }
            }
        }

        public ScrolledIndexPathModel CurrentIndexPath
        {
            get
            {
                // Items that are not IOptionItem count as unselected. A null Items or no selected
                // item gives null; a selection in the third row gives row 2, section 0, centred
                // and animated.
                var index = Items?.FindIndex(item => (item as IOptionItem)?.IsSelected ?? false);
                var selectedIndex = index ?? -1;
                if (selectedIndex != -1)
                {
                    return new ScrolledIndexPathModel(selectedIndex, 0, ScrollToPosition.Center, true);
                }

                return null;
            }
        }

        /// <summary>
        /// Save runs before Back, so the subclass stores the choice before the page is left.
        /// </summary>
        public ICommand DoneCommand => _doneCommand ?? (_doneCommand = new ThreadSafeCommand(() =>
        {
            Save();
            Back();
        }, 300));

        protected ProfileService ProfileService { get; } = IoC.Container.Resolve<ProfileService>();

        public BaseSelectViewModel()
        {
            IsCancelOnBackButton = true;
        }

        public virtual void Save()
        {
            
        }

        public virtual void SelectOption(object item)
        {

        }
    }
}
