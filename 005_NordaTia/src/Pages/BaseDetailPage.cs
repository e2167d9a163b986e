/*
 * Builds a detail page whose navigation bar holds a tappable menu icon on one side and a centred
 * title, both driven by the view model. Initialize creates the two views and places them in the
 * bar, ApplyStyles colours the page and styles the title, and AddBindings links the tap to
 * ShowMasterCommand and the title text to PageTitle. RemoveBindings detaches the same two
 * bindings.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.ViewModels;
using Xamarin.Forms;

namespace NordaTia.Pages
{
	public class BaseDetailPage<TViewModel> : Common.UI.Pages.Master.DetailPage<TViewModel>
		where TViewModel : BaseDetailPageViewModel, new()
	{
		#region Fields

		private ContentView _menuContentView;
		private GestureRecognizer _menuRecognizer;
		private ExtendedLabel _titleLabel;

		#endregion

		public BaseDetailPage() : base(true, false, false, true, false)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			// The bar height is set to 66 before items are added; the 60-high menu view created
			// below fits inside it.
			NavigationBar.InvalidateHeight(66);

			_titleLabel = new ExtendedLabel
			{
				HorizontalTextAlignment = TextAlignment.Center
			};

			// The field is typed as GestureRecognizer, but the binding to
			// TapGestureRecognizer.CommandProperty in AddBindings depends on this instance being a
			// TapGestureRecognizer.
			_menuRecognizer = new TapGestureRecognizer();

			_menuContentView = new ContentView
			{
				WidthRequest = 80,
				HeightRequest = 60,
				Content = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					HeightRequest = DeviceExtensions.OnDevice(18, 24),
					WidthRequest = DeviceExtensions.OnDevice(28, 38),
					Source = "menu",
				},
				AutomationId = $"{GetType().Name}__menuContentView",
				GestureRecognizers =
				{
					_menuRecognizer
				}
			};

			NavigationBar.AddItems(_menuContentView, _titleLabel);
		}

		protected override void ApplyStyles()
		{
			base.ApplyStyles();

			ProtectedRootRelativeLayout.BackgroundColor = Color.White;
			NavigationBar.BackgroundColor = AppResources.Colors.GradientStartBackground;

			_titleLabel.SetStyle(AppResources.Styles.PageTitleLabelStyle);
		}

		protected override void AddBindings()
		{
			base.AddBindings();

			_menuRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BaseDetailPageViewModel.ShowMasterCommand));
			_titleLabel.SetBinding(Label.TextProperty, nameof(BaseDetailPageViewModel.PageTitle));
		}

		protected override void RemoveBindings()
		{
			// Bindings are removed in reverse order of AddBindings, with the base class last,
			// mirroring AddBindings where the base runs first.
			_titleLabel.RemoveBinding(Label.TextProperty);
			_menuRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);

			base.RemoveBindings();
		}
	}
}
