using System;

namespace Common.UI.Interfaces
{
    /// <summary>
    /// The interface all dialog views implement
    /// </summary>
    public interface IDialogView : IModeledBaseView
    {
        /// <summary>
        /// A method is called when the view is about to be shown.
        /// </summary>
        void OnAppearing();

        /// <summary>
        /// A method is called when the view is about to be hide.
        /// </summary>
        void OnDisappearing();

        /// <summary>
        /// Sets a specified action to close dialog.
        /// </summary>
        /// <param name="closeAction">The action to close dialog</param>
        void SetCloseDialogAction(Action closeAction);
    }
}
