/*
 * Generic base for a shift's detail list. It holds InfoItems of the type parameter, resolves
 * SideMenuService from the container at construction for subclasses to use, and exposes the
 * coworkers-visibility setting read from AppSettings.
 */
using Autofac;
using Common.Infrastructure;
using Common.ViewModels;
using System.Collections.Generic;
using NordaTia.Infrastructure.DataServices;

namespace NordaTia.ViewModels.Shared.Shifts
{
    public class BaseShiftInfoViewModel<TItemViewModel> : BaseViewModel
    {
        protected SideMenuService SideMenuService;

        private IList<TItemViewModel> _infoItems;

        public BaseShiftInfoViewModel()
        {
            SideMenuService = IoC.Container.Resolve<SideMenuService>();
        }

        public IList<TItemViewModel> InfoItems
        {
            get => _infoItems;
            set => SetProperty(ref _infoItems, value);
        }

        protected bool IsCoworkersVisible => AppSettings.Instance.UserControls.CowokersVisible;

        /// <summary>
        /// Empty by default; derived classes override it to drop entries from the list they pass
        /// in.
        /// </summary>
        protected virtual void RemoveEmptyItems(IList<TItemViewModel> infoItems)
        {

        }
    }
}
