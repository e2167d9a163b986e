/*
 * Generic master-detail page that creates its master and detail pages, links their view models
 * into one composite view model, and keeps orientation and presentation state in sync. The
 * constructor runs Initialize, BuildLayout, ApplyStyles and SetContext in that order, so the view
 * model exists before it becomes the binding context. Bindings for IsPresented and gesture
 * enabling are added on appearing and removed on disappearing, and data is repopulated each time
 * the page appears. A size change passes a new orientation to the view model and master page only
 * when the orientation actually differs.
 */
using Common.Enums;
using Common.Extensions;

using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.ViewModels;

using Common.UI.ViewModels.Master;

using Xamarin.Forms;

namespace Common.UI.Pages.Master
{
	public class ExtendedMasterDetailPage<TViewModel, TMasterPage, TMasterViewModel, TDetailPage, TDetailViewModel> : BaseExtendedMasterDetailPage
		where TViewModel : MasterDetailPageViewModel, new()
		where TMasterPage : BaseMasterPage<TMasterViewModel>, new()
		where TMasterViewModel : MasterPageViewModel, new()
		where TDetailPage : DetailPage<TDetailViewModel>, new()
		where TDetailViewModel : DetailPageViewModel, new()
	{
		public new TViewModel ViewModel { get; set; }

		protected Size PageSize { get; private set; }

		public bool ShouldRestoreState { get; set; }

		public ExtendedMasterDetailPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			MasterBehavior = MasterBehavior.SplitOnPortrait;
			Initialize();
			BuildLayout();
			ApplyStyles();
			SetContext();
		}

		protected virtual void Initialize()
		{
			var master = new TMasterPage();
			var detail = new TDetailPage();
			// The title comes from the detail view model's page name before the composite view
			// model is built.
			Title = detail.ViewModel.GetPageName();
			var viewModel = new TViewModel
			{
				MasterViewModel = master.ViewModel,
				DetailViewModel = detail.ViewModel
			};

			// This ViewModel hides the base property with the generic type, and BindingContext is
			// set only later, in SetContext.
			ViewModel = viewModel;
			Master = master;
			Detail = detail;
		}

		protected virtual void BuildLayout() { }

		protected virtual void ApplyStyles() { }

		protected virtual void SetContext()
		{
			BindingContext = ViewModel;
		}

		protected virtual void AddBindings()
		{
			this.SetBinding(IsPresentedProperty, nameof(ViewModel.IsPresented), BindingMode.TwoWay);
			// OnPlatform picks between the custom and the built-in gesture property, and
			// RemoveBindings must pick the same one to unbind it.
			this.SetBinding(
				DeviceExtensions.OnPlatform(IsCustomGestureEnabledProperty, IsGestureEnabledProperty),
				nameof(ViewModel.IsGestureEnabled), BindingMode.Default);
		}

		protected virtual void RemoveBindings()
		{
			RemoveBinding(DeviceExtensions.OnPlatform(IsCustomGestureEnabledProperty, IsGestureEnabledProperty));
			RemoveBinding(IsPresentedProperty);
		}

		protected virtual void OnOrientationChanged(PageOrientation orientation)
		{
			ViewModel.Orientation = orientation;
			(Master as TMasterPage)?.OnOrientationChanged(orientation);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			AddBindings();
			ViewModel.PopulateData();
		}

		protected override void OnDisappearing()
		{
			// Setting IsPresented to false while the two-way binding is still attached also closes
			// the master pane on the page.
			ViewModel.IsPresented = false;
			RemoveBindings();
			base.OnDisappearing();
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			var pageSize = new Size(width, height);
			// Zero and repeated sizes are skipped. For example, 768x1024 gives Portrait, while
			// 1024x768 and a square 800x800 both give LandscapeLeft.
			if (!pageSize.IsZero && pageSize != PageSize)
			{
				PageSize = pageSize;
				PageOrientation orientation = width < height ? PageOrientation.Portrait : PageOrientation.LandscapeLeft;
				if (ViewModel.Orientation != orientation)
				{
					OnOrientationChanged(orientation);
				}
			}
		}

		public virtual object[] GetPageArguments() => null;

		public virtual void StorePageState() { }
	}
}
