/*
 * Adds a view model to the carousel base: Initialize, which runs from the base constructor,
 * creates a new TCaruselPageViewModel, and this constructor then makes it the binding context.
 * While the page is shown, IsLoading is bound to the view model, size changes update its
 * orientation, and the back button is forwarded to it.
 */
using Common.Enums;
using Common.ViewModels;
using Xamarin.Forms;

namespace Common.UI.Pages
{
    public abstract class ModeledExtendedCaruselPage<TCaruselPageViewModel> : ExtendedCarouselPage where TCaruselPageViewModel : BasePageViewModel, new()
    {
        public TCaruselPageViewModel ViewModel { get; protected set; }

        protected ModeledExtendedCaruselPage(object args = null) : base(args)
        {
            SetContext();
        }

        public override void Dispose()
        {
            ViewModel = null;
            base.Dispose();
        }

        protected override void Initialize()
        {
            base.Initialize();
            ViewModel = new TCaruselPageViewModel();
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            this.SetBinding(IsLoadingProperty, nameof(ViewModel.IsLoading));
        }

        protected override void RemoveBindings()
        {
            RemoveBinding(IsLoadingProperty);
            base.RemoveBindings();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Width less than height counts as portrait and anything else as landscape, so a
            // square size is landscape; 400 by 800 is portrait.
            var orientation = width < height ? PageOrientation.Portrait : PageOrientation.LandscapeLeft;
            if (ViewModel.Orientation != orientation)
            {
                OnOrientationChanged(orientation);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel?.Back();
            // Returning true marks the back press as handled, leaving navigation to the view
            // model.
            return true;
        }

        protected virtual void SetContext()
        {
            BindingContext = ViewModel;
        }

        protected virtual void OnOrientationChanged(PageOrientation orientation)
        {
            ViewModel.Orientation = orientation;
        }
    }
}
