/*
 * Extends swipe handling with drag-and-drop reordering of ListView rows. The touch-down X is kept
 * in a static property for DragShadowBuilder, and each newly created native cell gets a weak drag
 * handler. During a drag, the first cell entered is remembered in a static field shared by all
 * cells. When a drop lands on a cell whose parent is a ListView, the IndexPath of that entered
 * cell and of the drop cell are passed to the list's ISourceReordering binding context.
 */
using Android.Views;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Xamarin.Forms;

namespace Common.UI.Droid.CustomControlRenderers
{
	public class DraggableCellRenderer : SwipeableCellRenderer
	{
		private static Cell _firstCell;
		public static float LastTouchX { get; private set; }

		protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, global::Android.Content.Context context)
		{
			var cell = base.GetCellCore(item, convertView, parent, context);

			// Only a freshly created view is subscribed, so a recycled convertView does not get a
			// second handler.
			if (cell != convertView)
				cell.Drag += new WeakEventHandler<global::Android.Views.View.DragEventArgs>(CellOnDragHandler).Handler;

			return cell;
		}

		protected override void CellTouchHandler(object sender, global::Android.Views.View.TouchEventArgs e)
		{
			base.CellTouchHandler(sender, e);

			if (e.Event.Action == MotionEventActions.Down)
			{
				LastTouchX = e.Event.GetX();
			}
		}

		private void CellOnDragHandler(object sender, global::Android.Views.View.DragEventArgs e)
		{
			switch (e.Event.Action)
			{
				case DragAction.Started:
					{
						e.Handled = true;
						break;
					}

				case DragAction.Location:
					{
						e.Handled = false;
						break;
					}

				case DragAction.Entered:
					{
						e.Handled = true;

						// Only the first Entered of a drag is kept, so later cells passed over do
						// not replace it.
						if (_firstCell == null)
						{
							_firstCell = Cell;
						}

						break;
					}

				case DragAction.Exited:
					{
						e.Handled = true;
						break;
					}

				case DragAction.Drop:
					{
						e.Handled = true;

						var group = Cell.Parent as ListView;

						if (group != null)
						{
							var source = group.BindingContext as ISourceReordering;

							// The first cell entered goes to ReorderSource as the first argument,
							// and the drop target as the second. If either binding context is not
							// an IDraggableItem, nothing is reordered.
							var endPath = (_firstCell.BindingContext as IDraggableItem)?.IndexPath;
							var startPath = (Cell.BindingContext as IDraggableItem)?.IndexPath;

							if (endPath != null && startPath != null && source != null)
							{
								source.ReorderSource(endPath, startPath);
							}

							// Within Drop, this is reset only when the cell's parent is a ListView.
							_firstCell = null;
						}

						break;
					}

				case DragAction.Ended:
					{
						e.Handled = true;
						// Clearing here lets the next drag record its own first cell.
						_firstCell = null;
						break;
					}
			}
		}
	}
}
