using Common.Enums;

namespace Common.UI.Interfaces
{
    /// <summary>
    /// The main interface all views implement
    /// </summary>
    public interface IBaseView
    {
        /// <summary>
        /// Called after the view instance is created
        /// </summary>
        void Initialize();

        /// <summary>
        /// Called after the initialization of the view.
        /// Use this method to set up bindings between your model and the view
        /// or between the model and gesture recognizers as the gesture recognizers will be
        /// instantiated in the <see cref="BuildLayout"/> method.
        /// </summary>
        void SetBindings();

        /// <summary>
        /// Called after <see cref="IBaseView"/> is fully configured and just before
        /// its rendering. Use this method to instantiate all your layout controls
        /// and set them up within the included layout.
        /// </summary>
        void BuildLayout();

        /// <summary>
        /// Called after <see cref="BuildLayout"/>.
        /// Use this method to apply styles defined in styles and colors xml resources as
        /// because all your controls will already be instantiated.
        /// </summary>
        void ApplyStyles();

        /// <summary>
        /// Called when view was Appearing or when orientation was changed.
        /// Has to set all data and add their bindings.
        /// </summary>
        void AddBindings();

        /// <summary>
        /// All bindings which you added should be removed here.
        /// </summary>
        void RemoveBindings();

        /// <summary>
        /// This method is called when the view's orientation is changed.
        /// Use this method to relayout the content of the View when the orientation changes.
        /// </summary>
        void OnOrientationChanged(PageOrientation orientation);
    }
}
