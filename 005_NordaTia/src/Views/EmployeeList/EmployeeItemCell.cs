/*
 * Shows one employee in the employee list as a cell, with the name above the primary position and
 * both labels truncated at the tail. The cell's inherited TapGestureRecognizer is bound to the
 * item's ItemSelectedCommand. The labels are created in Initialize, placed in BuildLayout, and
 * bound and unbound against an EmployeeItemViewModel in AddBindings and RemoveBindings.
 */
namespace NordaTia.Views.EmployeeList
{
    using Common.Infrastructure.Extensions;
    using Common.UI.CustomControls;
    using static Resources.AppResources;
    using ViewModels.EmployeeList;
    using Shared;
    using Xamarin.Forms;
    using static Common.Infrastructure.Extensions.DeviceExtensions;

    public class EmployeeItemCell : BaseItemCell<EmployeeItemViewModel>
    {
		private Label _nameLabel;
		private Label _positionLabel;

		protected override void Initialize()
		{
			base.Initialize();

			// Styles are assigned here directly, so this cell has no ApplyStyles override.
			_nameLabel = new ExtendedLabel
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = Styles.Labels.ListItemTitle
			};

			_positionLabel = new ExtendedLabel
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = Styles.Labels.ListItemSubTitle
			};
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();

			// Two star rows split the height equally between the two labels, with the
			// DeviceValue(4) spacing between them, and the grid is centered vertically in the
			// cell.
			var grid = new Grid
			{
				RowSpacing = DeviceValue(4),
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
				},
				VerticalOptions = LayoutOptions.Center,
				Children =
				{
					{ _nameLabel, 0, 0 },
					{ _positionLabel, 0, 1 }
				}
			};

			View = grid;
		}

		protected override void AddBindings()
		{
			base.AddBindings();

			_nameLabel.SetBinding(Label.TextProperty, nameof(EmployeeItemViewModel.Name));
			_positionLabel.SetBinding(Label.TextProperty, nameof(EmployeeItemViewModel.PrimaryPositionName));
			// TapGestureRecognizer belongs to the base cell, so a tap wherever the base attaches
			// it runs ItemSelectedCommand.
			TapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(EmployeeItemViewModel.ItemSelectedCommand));
		}

		protected override void RemoveBindings()
		{
			base.RemoveBindings();

			_nameLabel.RemoveBinding(Label.TextProperty);
			_positionLabel.RemoveBinding(Label.TextProperty);
			TapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
		}
    }
}
