/*
 * Lays out one contact row for employee details: a title and a single-line, tail-truncated value
 * bound from a BasesContactInfoViewModel, an optional extra view supplied by a subclass, and a
 * horizontal separator beneath. Initialize creates the controls, BuildLayout places them, and
 * ApplyStyles and AddBindings/RemoveBindings style and bind them. Initialize has to run before the
 * other steps, or they meet null fields. A subclass adds its own view by assigning ContentView
 * before it calls base.BuildLayout.
 */
namespace NordaTia.Views.EmployeeDetails
{
	using Common.Infrastructure.Extensions;
	using Common.UI.CustomControls;
	using Common.UI.Extensions;
	using Common.UI.Views;
	using static Common.Resources.AppResources;
	using CustomControls;
	using SeparatorView = NordaTia.CustomControls.SeparatorView;
	using ViewModels.EmployeeDetails;
	using Xamarin.Forms;
	using static Resources.AppResources;
	using static Common.Infrastructure.Extensions.DeviceExtensions;

    public class ContactView<T> : BaseView<T> where T : BasesContactInfoViewModel
    {
		protected readonly int TopPadding = DeviceValue(6);
		/// <summary>
		/// Optional view assigned by subclasses before base.BuildLayout; if it is still null at
		/// that point, the row holds only the title and the value.
		/// </summary>
		protected View ContentView;
		private Common.UI.CustomControls.ExtendedLabel _title;
		private EmployeeExtendedLabel _value;
		private Grid _contentGrid;

		public override void Initialize()
		{
			base.Initialize();

			// Row 0 takes all the height left over after the auto-sized separator row, so the
			// title, value and content view share it and the separator sits below them.
			_contentGrid = new Grid
			{
				HeightRequest = NordaTia.Resources.AppResources.Constants.RowHeight,
				BackgroundColor = Color.White,
				Padding = new Thickness { Top = TopPadding },
				RowSpacing = 0,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			_title = new Common.UI.CustomControls.ExtendedLabel
			{
				Margin = new Thickness { Left = Common.Resources.AppResources.Constants.HorizontalPadding },
			};

			// The right margin keeps the truncated value clear of the row's right end, where a
			// content view such as the mail icon is aligned.
			_value = new EmployeeExtendedLabel
            {
                Margin = new Thickness
                {
                    Left = Common.Resources.AppResources.Constants.HorizontalPadding, 
                    Right = DeviceValue(65)
                },
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				MaxLines = 1,
                UseCopyBoard = true,
				LineBreakMode = LineBreakMode.TailTruncation
			};
		}

		public override void BuildLayout()
		{
			base.BuildLayout();

			// The title, value and content view all go into cell (0,0) and overlap; only their
			// alignment and margins keep them apart.
			_contentGrid.Children.Add(_title, 0, 0);
			_contentGrid.Children.Add(_value, 0, 0);

			if (ContentView != null)
            {
                _contentGrid.Children.Add(ContentView, 0, 0);
            }

            _contentGrid.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 1);

			Content = _contentGrid;
		}

		public override void ApplyStyles()
		{
			base.ApplyStyles();

			_title.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.SmallNameLabel);
			_value.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.ValueEntry);
		}

		public override void AddBindings()
		{
			base.AddBindings();

			_title.SetBinding(Label.TextProperty, nameof(BasesContactInfoViewModel.Title));
			_value.SetBinding(Label.TextProperty, nameof(BasesContactInfoViewModel.Value));
		}

		public override void RemoveBindings()
		{
			base.RemoveBindings();

			_title.RemoveBinding(Label.TextProperty);
			_value.RemoveBinding(Label.TextProperty);
		}
    }
}
