/*
 * Draws the side menu header as one horizontal row: a rounded square avatar, the first and last
 * name stacked beside it, and a forward arrow. Tapping the row runs the view model's
 * HeaderCommand. A private IsSelected bindable property follows IsHeaderSelected, and
 * OnPropertyChanged turns both name labels orange while it is true and white while it is false.
 * Controls are created in Initialize, arranged in BuildLayout, and bound and unbound in
 * AddBindings and RemoveBindings.
 */
namespace NordaTia.Views.Master
{
	using Common.Infrastructure.Extensions;
	using Common.UI.Extensions;
	using Common.Helpers;
	using Common.UI.CustomControls;
	using Common.UI.Views;
	using static Resources.AppResources;
	using ViewModels.Master;
	using Xamarin.Forms;
	using static Common.Infrastructure.Extensions.DeviceExtensions;

	public class MasterHeaderView : BaseView<MasterPageViewModel>
	{
		private static readonly int AvatarSize = OnDevice(36, 54);
		private static readonly int DefaultPadding = OnDevice(16, 24);
		/// <summary>
		/// Added to the header's top padding in BuildLayout.
		/// </summary>
		private static readonly int StatusBarHeight = OnPlatform(20, 0, 0);

		/// <summary>
		/// Set only through the binding to IsHeaderSelected in AddBindings; each change of its
		/// value drives the label colors in OnPropertyChanged.
		/// </summary>
		private static readonly BindableProperty IsSelectedProperty = 
			BindingHelper.Create<MasterHeaderView, bool>(nameof(IsSelected));

		private readonly TapGestureRecognizer _tapGestureRecognizer = new TapGestureRecognizer();

		private ExtendedLabel _firstNameLabel;
		private ExtendedLabel _lastNameLabel;
		private Image _userImage;
		private Image _arrowImage;
		private Frame _userFrame;

		public bool IsSelected
		{
			get => (bool)GetValue(IsSelectedProperty);
			set => SetValue(IsSelectedProperty, value);
		}

		public override void Initialize()
		{
			_firstNameLabel = new ExtendedLabel
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.TailTruncation
			};

			_lastNameLabel = new ExtendedLabel
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.TailTruncation
			};

			_userImage = new Image
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Aspect = Aspect.AspectFit
			};

			_arrowImage = new Image
			{
				HeightRequest = OnDevice(10, 15),
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit,
				Source = ImageSource.FromFile("forward_arrow")
			};

			// A square frame with zero padding; its clipping together with CornerRadius trims the
			// avatar to rounded corners, and the image fills the frame while keeping its aspect
			// ratio.
			_userFrame = new Frame
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				WidthRequest = AvatarSize,
				HeightRequest = AvatarSize,
				IsClippedToBounds = true,
				CornerRadius = OnDevice(6, 10),
				Padding = 0,
				Margin = 0,
				Content = _userImage
			};
		}

		public override void BuildLayout()
		{
			// The uniform padding is overridden at the top and the left. With DefaultPadding 16
			// and StatusBarHeight 20, the top padding is 36, while the left uses the shared
			// horizontal padding.
			var stackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(DefaultPadding)
				{
					Top = DefaultPadding + StatusBarHeight,
					Left = Common.Resources.AppResources.Constants.HorizontalPadding
				},
				GestureRecognizers = { _tapGestureRecognizer },
			};

			stackLayout.Children.Add(_userFrame);
			// The name column expands into the width left between the avatar and the arrow, so
			// long names are truncated at the tail instead of pushing the arrow aside.
			stackLayout.Children.Add(
				new StackLayout
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = OnDevice(2, 3),
					Children = { _firstNameLabel, _lastNameLabel }
				});

			stackLayout.Children.Add(_arrowImage);

			Content = stackLayout;
		}

		public override void ApplyStyles()
		{
			base.ApplyStyles();

			_firstNameLabel.SetStyle(Common.Resources.AppResources.Styles.MasterLabelStyle);
			_lastNameLabel.SetStyle(Common.Resources.AppResources.Styles.MasterLabelStyle);
		}

		public override void AddBindings()
		{
			base.AddBindings();

			_firstNameLabel.SetBinding(Label.TextProperty, nameof(MasterPageViewModel.FirstName));
			_lastNameLabel.SetBinding(Label.TextProperty, nameof(MasterPageViewModel.LastName));
			_userImage.SetBinding(Image.SourceProperty, nameof(MasterPageViewModel.AvatarImageSource));
			_tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MasterPageViewModel.HeaderCommand));
			this.SetBinding(IsSelectedProperty, nameof(MasterPageViewModel.IsHeaderSelected));
		}

		/// <summary>
		/// Bindings are removed in the reverse order of AddBindings, and the base cleanup runs
		/// last.
		/// </summary>
		public override void RemoveBindings()
		{
			RemoveBinding(IsSelectedProperty);
			_tapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
			_userImage.RemoveBinding(Image.SourceProperty);
			_lastNameLabel.RemoveBinding(Label.TextProperty);
			_firstNameLabel.RemoveBinding(Label.TextProperty);

			base.RemoveBindings();
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			// Colors are reassigned only when IsSelected actually changes value, because
			// Xamarin.Forms raises no property change when SetValue receives the value the
			// property already holds.
			if (propertyName == IsSelectedProperty.PropertyName)
			{
				_firstNameLabel.TextColor = IsSelected ? Colors.AppColors.MainOrange : Color.White;
				_lastNameLabel.TextColor = IsSelected ? Colors.AppColors.MainOrange : Color.White;
			}
		}
    }
}
