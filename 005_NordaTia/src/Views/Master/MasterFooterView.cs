/*
 * Builds the bottom part of the side menu: a stack of footer links generated from the view model's
 * FooterLinks, followed by a fixed-height logout row. Everything is built and bound in the
 * constructor. The binding paths resolve against the inherited binding context, which is expected
 * to be a MasterPageViewModel. Each link entry becomes a LinkView bound to one
 * FooterLinkItemViewModel, which shows its Title and runs its Command when tapped.
 */
namespace NordaTia.Views.Master
{
	using Common.Infrastructure.Extensions;
	using static Common.Resources.AppResources;
	using Common.UI.CustomControls;
	using Common.UI.Extensions;
	using Common.UI.Views;
	using static Resources.AppResources;
	using Xamarin.Forms;
	using ViewModels.Master;
	using static Common.Infrastructure.Extensions.DeviceExtensions;

    public class MasterFooterView : StackLayout
	{
		private static readonly int LogoutButtonHeight = 50;
		private readonly ExtendedButton _logoutButton;
		private readonly TemplatedStackLayout _linksLayout;
		private readonly TapGestureRecognizer _logoutGestureRecognizer = new TapGestureRecognizer();

		public MasterFooterView()
		{
			Spacing = 0;
			// The factory ignores its argument and returns a new LinkView for each entry in
			// ItemsSource.
			_linksLayout = new TemplatedStackLayout(
				(vm) => new LinkView(),
				null)
			{ Spacing = 0 };

			Children.Add(_linksLayout);

			// InputTransparent lets taps on the button pass through to the enclosing ContentView,
			// whose recognizer carries LogOutCommand; the button itself has no command.
			_logoutButton = new ExtendedButton
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				ImageInsets = new Thickness { Left = -15 },
				Margin = OnPlatform(
					new Thickness { Left = 7.5 },
					0,
					default(Thickness)),
				InputTransparent = true,
				Image = new FileImageSource { File = "log_out" },
				Text = Common.Resources.Multilingual.CommonLabels.Logout,
				Style = NordaTia.Resources.AppResources.Styles.SlideMenu.LogoutButtonStyle
			};

			// The fixed height of 50 and VerticalOptions.End place the logout row after the links,
			// at the bottom of the footer.
			Children.Add(
				new ContentView
				{
					HeightRequest = LogoutButtonHeight,
					VerticalOptions = LayoutOptions.End,
					Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
					GestureRecognizers = { _logoutGestureRecognizer },
					Content = _logoutButton
				});

			SetBindings();
		}

		private void SetBindings()
		{
			_logoutGestureRecognizer.SetBinding(
				TapGestureRecognizer.CommandProperty,
				nameof(MasterPageViewModel.LogOutCommand));
			_linksLayout.SetBinding(
				TemplatedStackLayout.ItemsSourceProperty,
				nameof(MasterPageViewModel.FooterLinks));
		}

		private class LinkView : BaseView<MasterPageViewModel.FooterLinkItemViewModel>
		{
			private ExtendedLabel _label;
			private TapGestureRecognizer _tapGestureRecognizer;

			public override void Initialize()
			{
				base.Initialize();

				_label = new ExtendedLabel()
				{
					BackgroundColor = Color.Green,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, DeviceValue(12)),
					Style = Common.Resources.AppResources.Styles.MasterLinkStyle
				};

				_tapGestureRecognizer = new TapGestureRecognizer();
				GestureRecognizers.Add(_tapGestureRecognizer);
			}

			public override void BuildLayout()
			{
				base.BuildLayout();

				Content = _label;
			}

			/// <summary>
			/// Binds the label text and the tap command to the link item view model that is this
			/// view's binding context.
			/// </summary>
			public override void SetBindings()
			{
				base.SetBindings();

				_label.SetBinding(Label.TextProperty, nameof(MasterPageViewModel.FooterLinkItemViewModel.Title));
				_tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MasterPageViewModel.FooterLinkItemViewModel.Command));
			}
		}
	}
}
