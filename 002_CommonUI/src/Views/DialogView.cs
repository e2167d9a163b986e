/*
 * Adds dialog behaviour to modeled views: bindings are attached while the dialog shows and removed
 * when it hides, and the view model gets a close command that wraps the host's close action.
 */
using Core.Helpers;
using Common.UI.Interfaces;
using Common.UI.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Common.Enums;
using Common.UI.CustomControls;
using Core.Extensions;
using Common.Infrastructure;
using System;

namespace Common.UI.Views
{
	public abstract class DialogView<TViewModel> : ModeledBaseView<TViewModel>, IDialogView
		where TViewModel : DialogViewModel, new()
	{
        public virtual void OnAppearing()
        {
            AddBindings();
        }

        public virtual void OnDisappearing()
        {
            RemoveBindings();
        }

        public virtual void SetCloseDialogAction(Action closeAction)
        {
            // Does nothing while no view model is set, so it only works after SetContext.
            if (ViewModel != null)
            {
                ViewModel.CloseDialogCommand = new ThreadSafeCommand(closeAction);
            }
        }

        public override void Dispose()
		{
            if (ViewModel != null)
            {
                ViewModel.CloseDialogCommand = null;
            }

            base.Dispose();
		}
	}
}
