/*
 * Draws one employee row in the swap list: the name, a shift count, a forward arrow and a
 * full-width separator underneath. The name's text colour comes from
 * HasOverlappingNotAvailableTime through TimeHighlightColorConverter. Controls are created in
 * Initialize and placed in BuildLayout. AddBindings attaches the three bindings after the base's
 * own, and RemoveBindings detaches them in reverse order before calling the base, so setup and
 * teardown mirror each other.
 */
using static Common.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Converters;
using NordaTia.CustomControls;
using NordaTia.Models;
using static NordaTia.Resources.AppResources.Colors;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Views.Swap
{
	public class SwapEmployeeItemCell : BaseCell
	{
		readonly int ImageSize = OnDevice<int>(5, 7);

		private ExtendedLabel _employeeNameLabel;
		private ExtendedLabel _shiftCountLabel;

		public SwapEmployeeItemCell() : base(null)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			_employeeNameLabel = new ExtendedLabel
			{
				AutomationId = $"{this.GetType().Name}__employeeNameLabel",
				Margin = new Thickness { Left = Constants.HorizontalPadding },
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.TailTruncation,
			};
			_shiftCountLabel = new ExtendedLabel
			{
				AutomationId = $"{this.GetType().Name}__shiftCountLabel",
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center
			};
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();

			// The name column is Star and the count and arrow columns are Auto. A long name
			// shrinks and is truncated, while the count and arrow keep their width. The Star first
			// row holds the content and the Auto second row holds the separator.
			View = new Grid
			{
				ColumnSpacing = Constants.HorizontalPadding,
				RowSpacing = 0,
				BackgroundColor = Color.White,
				RowDefinitions = {
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto }
				},
				Children =
				{
					{ _employeeNameLabel, 0, 0 },
					{ _shiftCountLabel, 1, 0 },
					{ new Image
						{
							AutomationId = $"{this.GetType().Name}_Employee_Image",
							Margin = new Thickness { Right = Constants.HorizontalPadding },
							Source = ImageSource.FromFile("forward_arrow"),
							HorizontalOptions = LayoutOptions.End,
							HeightRequest = ImageSize,
							WidthRequest = ImageSize,
						}, 2, 0},
					{ new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 3, 1, 2 }
				}
			};
		}

		protected override void ApplyStyles()
		{
			base.ApplyStyles();

			_employeeNameLabel.SetStyle(NordaTia.Resources.AppResources.Styles.EmployeeLabelStyle);
			_shiftCountLabel.SetStyle(NordaTia.Resources.AppResources.Styles.ShiftCountLabelStyle);
		}

		protected override void AddBindings()
		{
			base.AddBindings();

			_employeeNameLabel.SetBinding(Label.TextProperty, nameof(SwapEmployeeModel.Name));
			// The colour is not stored on the model. It is computed from the overlap flag each
			// time that flag's value reaches the binding.
			_employeeNameLabel.SetBinding(Label.TextColorProperty, nameof(SwapEmployeeModel.HasOverlappingNotAvailableTime),
				converter: new TimeHighlightColorConverter());
			_shiftCountLabel.SetBinding(Label.TextProperty, nameof(SwapEmployeeModel.ShiftCount));
		}

		protected override void RemoveBindings()
		{
			_shiftCountLabel.RemoveBinding(Label.TextProperty);
			_employeeNameLabel.RemoveBinding(Label.TextColorProperty);
			_employeeNameLabel.RemoveBinding(Label.TextProperty);

			base.RemoveBindings();
		}
	}
}
