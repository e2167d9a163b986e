/*
 * Base for list cells with swipe actions: one optional left action, a list of right actions, and a
 * tap command that calls the overridable TapCommandHandler. By default UpdateAvailableActions
 * installs an empty right-action list, and subclasses override it to supply their actions.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Common.Infrastructure;
using Common.UI.ViewModels;

namespace NordaTia.ViewModels.Shared
{
    public class SwipeCellViewModel : BaseCellViewModel
    {
        private ContextActionViewModel _leftAction;
        private IList<ContextActionViewModel> _rightActions;

        private ICommand _tapCommand;

        public ContextActionViewModel LeftAction
        {
            get => _leftAction;
            set => SetProperty(ref _leftAction, value);
        }

        public IList<ContextActionViewModel> RightActions
        {
            get => _rightActions;
            set => SetProperty(ref _rightActions, value);
        }

        public ICommand TapCommand => _tapCommand ?? (_tapCommand = new ThreadSafeCommand(TapCommandHandler));

        /// <summary>
        /// Does nothing by default, so a tap has no effect unless a subclass overrides this.
        /// </summary>
        protected virtual void TapCommandHandler()
        {

        }

        protected virtual void UpdateAvailableActions()
        {
            // A fresh instance differs from the previous list, so the change is reported to
            // bindings even when both lists are empty.
            RightActions = new List<ContextActionViewModel>();
        }
    }
}
