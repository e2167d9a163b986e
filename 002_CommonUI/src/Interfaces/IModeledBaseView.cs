using Common.ViewModels;

namespace Common.UI.Interfaces
{
    /// <summary>
    /// This interface is used to indicate which views need to be injected with the related ViewModel. The DI container
    /// checks for this interface, and injects the related ViewModel through <see cref="SetContext"/> method.
    /// </summary>
    public interface IModeledBaseView : IBaseView
    {
        /// <summary>
        /// Gets reference to view model, which is bound to the view at injection time.
        /// </summary>
        BaseViewModel BaseModel { get; }

        /// <summary>
        /// Sets <see cref="BaseModel"/> as binding context.
        /// </summary>
        void SetContext();
    }
}
