// Stands in for Xamarin.Forms' Android ListViewRenderer and its adapter, for the part the app's code
// meets: the list shows its rows (group header cells and item cells, all of them: the stand-in
// screen has room for every row), each cell gets Appearing when the list shows it and Disappearing
// when it leaves the screen (its item removed, the list hidden, its page gone). A row keeps its cell
// while it is on screen, with caching strategy RecycleElement too (where TemplatedItems makes a new
// cell at each read), so a swiped row's open panel is still there when it is looked at again.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.StandIns
{
	/// <summary>A row the list shows: a group's header cell, or an item's cell in its group.</summary>
	public sealed class ListRow
	{
		public Cell Cell { get; internal set; }

		public int Group { get; internal set; }

		public int Index { get; internal set; }

		public bool IsHeader { get; internal set; }
	}

	public sealed class ListRows
	{
		private static readonly ConditionalWeakTable<ListView, ListRows> Renderers = new ConditionalWeakTable<ListView, ListRows>();
		private readonly ListView _list;
		private List<ListRow> _rows = new List<ListRow>();
		// The rows' cells have appeared (the list is on screen).
		private bool _shown;

		private ListRows(ListView list)
		{
			_list = list;
		}

		/// <summary>The list's renderer, made when the list is first shown.</summary>
		public static ListRows For(ListView list) => Renderers.GetValue(list, l => new ListRows(l));

		/// <summary>The rows as last shown, in order.</summary>
		public IReadOnlyList<ListRow> Rows => _rows;

		/// <summary>Brings the rows up to date with the list's items: new cells appear, cells whose row is gone disappear.</summary>
		public void Show()
		{
			var kept = _rows.Where(row => !row.IsHeader).Select(row => row.Cell).ToList();
			var rows = new List<ListRow>();
			var items = ((ITemplatedItemsView<Cell>)_list).TemplatedItems;
			if (_list.IsGroupingEnabled)
			{
				for (var g = 0; g < items.Count; g++)
				{
					var group = items.GetGroup(g);
					if (group.HeaderContent != null)
						rows.Add(new ListRow { Cell = group.HeaderContent, Group = g, IsHeader = true });
					for (var i = 0; i < group.Count; i++)
						rows.Add(new ListRow { Cell = Keep(group, i, kept), Group = g, Index = i });
				}
			}
			else
			{
				for (var i = 0; i < items.Count; i++)
					rows.Add(new ListRow { Cell = Keep(items, i, kept), Index = i });
			}
			var appeared = new HashSet<Cell>(_shown ? _rows.Select(row => row.Cell) : Enumerable.Empty<Cell>());
			var shown = new HashSet<Cell>(rows.Select(row => row.Cell));
			_rows = rows;
			_shown = true;
			foreach (var cell in appeared.Where(cell => !shown.Contains(cell)))
				cell.SendDisappearing();
			foreach (var cell in rows.Select(row => row.Cell).Where(cell => !appeared.Contains(cell)))
			{
				if (cell is ViewCell viewCell && viewCell.View != null)
					Screen.EnableAll(viewCell.View);
				cell.SendAppearing();
			}
		}

		/// <summary>The list left the screen: every cell shown disappears (the rows are kept for its return).</summary>
		public void Hide()
		{
			if (!_shown)
				return;
			_shown = false;
			foreach (var row in _rows)
				row.Cell.SendDisappearing();
		}

		// The item's cell while it stays on screen; a new one (TemplatedItems' own, or a fresh one
		// under RecycleElement) for an item that comes in.
		private Cell Keep(ITemplatedItemsList<Cell> items, int index, List<Cell> kept)
		{
			if ((_list.CachingStrategy & ListViewCachingStrategy.RecycleElement) == 0)
				return items[index];
			var item = items.ListProxy[index];
			var cell = kept.FirstOrDefault(c => ReferenceEquals(c.BindingContext, item));
			if (cell == null)
				return items[index];
			kept.Remove(cell);
			return items.UpdateContent(cell, index);
		}
	}
}
