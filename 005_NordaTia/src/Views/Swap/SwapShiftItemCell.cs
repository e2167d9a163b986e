/*
 * Extends the generic shift row with a forward arrow in an extra 30-unit column on the right of
 * the base's DataGrid. The column is added in Initialize so that it already exists when
 * BuildLayout places the arrow.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using static NordaTia.Resources.AppResources.Colors;
using NordaTia.ViewModels.Swap;
using NordaTia.Views.Shared.Shifts;
using System;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Views.Swap
{
	public class SwapShiftItemCell : ShiftItemCellGeneric<SwapShiftItemViewModel>
	{
		readonly int ImageSize = OnDevice<int>(9, 12);

		private Image _arrowImage;

		protected override void Initialize()
		{
			base.Initialize();

			_arrowImage = new Image
			{
				Source = ImageSource.FromFile("forward_arrow"),
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = ImageSize,
				WidthRequest = ImageSize,
				AutomationId = $"{this.GetType().Name}_ForwardArrowImage"
			};

            DataGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) });

        }

        protected override void BuildLayout()
		{
			base.BuildLayout();

			// The arrow goes into the last column, from Count-1 to Count, and spans every row. For
			// example, if the base grid had 2 columns, the new column is index 2 and the arrow
			// spans columns 2 to 3.
			DataGrid.Children.Add(_arrowImage, DataGrid.ColumnDefinitions.Count-1, DataGrid.ColumnDefinitions.Count, 0, DataGrid.RowDefinitions.Count);
		}
	}
}
