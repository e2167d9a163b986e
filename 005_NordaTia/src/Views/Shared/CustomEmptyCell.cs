/*
 * Renders an empty coloured spacer cell. Its colour comes from the EmptyCellViewModel binding, and
 * its box height is kept equal to the cell height.
 */
using Common.UI.CustomControls;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;

namespace NordaTia.Views.Shared
{
    public class CustomEmptyCell : BaseCell<EmptyCellViewModel>
    {
        private BoxView _boxView;

        /// <summary>
        /// Hides the base Height so the box request follows the row height. Setting it before
        /// Initialize has created the box throws a NullReferenceException.
        /// </summary>
        public new double Height
        {
            get => base.Height;
            set
            {
                base.Height = value;
                _boxView.HeightRequest = Height;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            _boxView = new BoxView();
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            View = _boxView;
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _boxView.SetBinding(BoxView.ColorProperty, nameof(EmptyCellViewModel.Color));
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            _boxView.RemoveBinding(BoxView.ColorProperty);
        }
    }
}
