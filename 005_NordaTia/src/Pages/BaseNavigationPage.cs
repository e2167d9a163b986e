/*
 * Provides a base page with a navigation bar that holds a back control (image plus text) and a
 * centred title, all fed by the view model. Initialize creates the controls, BuildLayout places
 * them in the bar when one exists, ApplyStyles styles them, and SetBindings connects title, back
 * text, back image and the back command. Subclasses place their body through the write-only
 * Content property and can reach BackButton and TitleLabel.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.ViewModels;
using Xamarin.Forms;

namespace NordaTia.Pages
{
	public class BaseNavigationPage<TViewModel> : Common.UI.Pages.BasePage<TViewModel>
		where TViewModel : BaseNavigationPageViewModel, new()
	{
		public View Content
		{
			// Each assignment adds another child sized to the full parent; nothing is removed, so
			// assigning twice stacks two views.
			set => RootRelativeLayout.Children.Add(value,
				widthConstraint: Constraint.RelativeToParent(p => p.Width),
				heightConstraint: Constraint.RelativeToParent(p => p.Height));
		}

		private static readonly double IconSize =
			AppResources.Constants.NavigationBarHeight - 2 * DeviceExtensions.OnDevice(8, 12);

		private Image BackImage { get; set; }
		protected Button BackButton { get; set; }
		protected ExtendedLabel TitleLabel { get; set; }
		private readonly TapGestureRecognizer _backTapGestureRecognizer = new TapGestureRecognizer();

		protected BaseNavigationPage(
			bool hasNavigationBar = true,
			bool hasFooterBar = false,
			bool adjustNothing = false,
			bool hasLoadingIndicator = true,
			bool hasGradient = false) : base(hasNavigationBar, hasFooterBar, adjustNothing, hasLoadingIndicator, hasGradient){}

		protected override void Initialize()
		{
			base.Initialize();

			BackImage = new Image
			{
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = IconSize,
			};

			// InputTransparent lets taps on the text pass through to the surrounding stack's
			// recognizer, so the image and the text both trigger BackCommand through that one
			// recognizer.
			BackButton = new ExtendedButton
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				InputTransparent = true,
				AutomationId = GetType().Name + "_BackButton",
			};

			TitleLabel = new ExtendedLabel
			{
				HorizontalTextAlignment = TextAlignment.Center,
				AutomationId = GetType().Name + "_TitleLabel",
			};
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();

			// The null-conditional call skips the bar items when the base class created no
			// navigation bar.
			NavigationBar?.AddItems(new StackLayout
			{
				Spacing = 4.OnDevice(6),
				VerticalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					BackImage,
					BackButton
				},
				GestureRecognizers =
				{
					_backTapGestureRecognizer
				}
			}, TitleLabel);
		}

		protected override void ApplyStyles()
		{
			base.ApplyStyles();

			BackButton.SetStyle(NordaTia.Resources.AppResources.Styles.Navigation);
			TitleLabel.SetStyle(AppResources.Styles.PageTitleLabelStyle);
		}

		protected override void SetBindings()
		{
			base.SetBindings();

			TitleLabel.SetBinding(Label.TextProperty, nameof(BaseNavigationPageViewModel.PageTitle));
			_backTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
				nameof(BaseNavigationPageViewModel.BackCommand));
			BackButton.SetBinding(Button.TextProperty, nameof(BaseNavigationPageViewModel.BackButtonText));
			BackImage.SetBinding(Image.SourceProperty, nameof(BaseNavigationPageViewModel.BackButtonImage));
			// Visibility is bound to the same BackButtonImage value through
			// NotNullVisibilityConverter, so the image's presence follows the source value.
			BackImage.SetBinding(IsVisibleProperty, nameof(BaseNavigationPageViewModel.BackButtonImage),
				converter: new NotNullVisibilityConverter());
		}
	}
}
