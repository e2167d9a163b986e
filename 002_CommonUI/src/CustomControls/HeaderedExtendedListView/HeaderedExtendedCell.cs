/*
 * Builds one list row as a single-row grid holding one label per column, with columns sorted by
 * OrderNumber. When the binding context changes, the row, the column widths and the labels are
 * each added only if they are missing. Later rebinds therefore reuse the same labels, whose text
 * bindings follow the new context. Dispose clears the grid before the base class disposes.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.CustomControls.HeaderedExtendedListView
{
	public class HeaderedExtendedCell<T> : ExtendedCell where T : class
	{
		protected Grid CellGrid;

		protected IList<HeaderItemType> Columns;
		protected IEnumerable<double> Proportions;

		protected bool IsReadOnlyMode;
		protected bool IsUsePhoneLayout;

		/// <summary>Initializes a new instance of the <see cref="Common.UI.CustomControls.HeaderedExtendedListView.HeaderedExtendedCell{T}"/> class.</summary>
		/// <param name="columns">Columns.</param>
		/// <param name="isReadOnlyMode">If set to <c>true</c> is read only mode.</param>
		/// <param name="isUsePhoneLayout">If set to <c>true</c> is use phone layout.</param>
		public HeaderedExtendedCell(IEnumerable<HeaderItemType> columns, bool isReadOnlyMode = false, bool isUsePhoneLayout = false) : base(isReadOnlyMode)
		{
			Columns = columns.OrderBy(item => item.OrderNumber).ToList();
			// The widths come from a lazy query over the sorted Columns list, so they always come
			// in the same order as the labels.
			Proportions = Columns.Select(item => item.Proportion);
			IsUsePhoneLayout = isUsePhoneLayout;
		}

		public override void Dispose()
		{
			RemoveRowColumnDefinitions();

			base.Dispose();
		}

		protected override void Initialize()
		{
			// The read-only flag is read from Args, which must hold a bool or the cast throws.
			IsReadOnlyMode = (bool)Args;

			CellGrid = new Grid
			{
				Padding = 0,
				RowSpacing = 0,
				ColumnSpacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent
			};
		}

		protected override void BuildLayout()
		{
			View = CellGrid;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Matching the grid to the cell's Height makes the single star row fill the whole row.
			CellGrid.HeightRequest = Height;

			AddRowDefinitions();
			AddColumnDefinitions();
			AddCells();
		}

		protected virtual void AddRowDefinitions()
		{
			// The guard stops repeated binding context changes from stacking up extra rows.
			if (CellGrid.RowDefinitions.Count == 0)
			{
				var rowDefinition = new RowDefinition { Height = new GridLength(1, GridUnitType.Star) };
				CellGrid.RowDefinitions.Add(rowDefinition);
			}
		}

		protected virtual void AddColumnDefinitions()
		{
			if (CellGrid.ColumnDefinitions.Count == 0)
			{
				foreach (var proportion in Proportions)
				{
					// A value above 1 is an absolute width, and 1 or less is a star share. For
					// example, 0.3 gives 0.3* while 120 gives a fixed width of 120 units.
					var columnDefinition = new ColumnDefinition { Width = new GridLength(proportion, proportion > 1 ? GridUnitType.Absolute : GridUnitType.Star) };
					CellGrid.ColumnDefinitions.Add(columnDefinition);
				}
			}
		}

		protected virtual void AddCells()
		{
			if (CellGrid.Children.Count == 0)
			{
				for (int i = 0; i < Columns.Count(); i++)
				{
					var column = Columns[i];

					var label = new Label
					{
						VerticalOptions = LayoutOptions.CenterAndExpand,
						HorizontalOptions = LayoutOptions.StartAndExpand
					};

					// A column with no property name gets a label with no text.
					if (!string.IsNullOrEmpty(column.PropertyName))
					{
						label.SetBinding(Label.TextProperty, column.PropertyName);
					}

					// The label goes in column i of row 0, so the label order matches the column
					// definition order.
					CellGrid.Children.Add(label, i, 0);
				}
			}
		}

		/// <summary>
		/// Once everything is cleared, the guards in the Add methods will rebuild the grid on the
		/// next binding context change.
		/// </summary>
		protected void RemoveRowColumnDefinitions()
		{
			CellGrid.Children.Clear();
			CellGrid.RowDefinitions.Clear();
			CellGrid.ColumnDefinitions.Clear();
		}
	}
}
