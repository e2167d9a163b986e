/*
 * Base for single- or multi-select list pages. Subclasses supply items through GetItemsAsync and
 * preselected ids through GetSelectedItemIds; PopulateDataAsync loads both and marks the matching
 * items. _selectedIds holds the chosen ids, cut to one in single-select, and _lastSelectedItemId
 * the latest pick; ChangeSelection updates both along with each item's IsSelected flag. An id of 0
 * stands for no selection.
 */
using Common.Infrastructure.Interfaces;
using Common.ViewModels;
using Core.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.UI.ViewModels.Selection
{
	public abstract class BaseSelectionPageViewModel : BasePageViewModel
	{
		ExtendedObservableCollection<ISelectableViewModel> _items;
		List<long> _selectedIds;
		long _lastSelectedItemId;

		public bool IsMultiSelect { get; set; } = false;
		public bool IsDeselectEnabled { get; set; } = false;

		public ExtendedObservableCollection<ISelectableViewModel> Items
		{
			get => _items;
			set
			{
				SetProperty(ref _items, value);
				OnPropertyChanged(nameof(IsItemsEmpty));
			}
		}

		/// <summary>
		/// False while Items is null, true only for a loaded empty list.
		/// </summary>
		public bool IsItemsEmpty => Items != null && Items.Count == 0;

		public long SelectedId
		{
			// Single-select reads the first stored id, 0 when there is none; the setter replaces
			// the list only in single-select mode.
			get => IsMultiSelect ? _lastSelectedItemId : _selectedIds.FirstOrDefault();
			set
			{
				if (!IsMultiSelect)
				{
					_selectedIds = new List<long>
					{
						value
					};
				}
			}
		}

		/// <summary>
		/// In single-select, the first nonzero id, or null when every id is 0.
		/// </summary>
		public long? SelectedNullableId => IsMultiSelect ? _lastSelectedItemId :
														   _selectedIds.Any(item => item != default(long))
																	   ? _selectedIds.First(item => item != default(long))
																	   : (long?)null;

		public List<long> SelectedIds
		{
			get => IsMultiSelect ? _selectedIds : null;
			set
			{
				if (IsMultiSelect)
				{
					_selectedIds = value;
				}
			}
		}

		public ISelectableViewModel SelectedItem => IsMultiSelect
													? _items.FirstOrDefault(x => x.Id == _lastSelectedItemId)
													: _items.FirstOrDefault(x => x.Id == SelectedId);

		public List<ISelectableViewModel> SelectedItems => IsMultiSelect
														   ? _items.Where(x => _selectedIds.Contains(x.Id)).ToList()
														   : null;

		public virtual void ClickAction(long id)
		{
		}

		/// <summary>
		/// Multi-select toggles the item and adds or removes the id. Single-select: picking another
		/// item clears the old one and stores the new id; picking the current one again clears it
		/// and stores 0 only when IsDeselectEnabled, otherwise nothing changes. An unknown id falls
		/// back to the first item unless deselect is enabled.
		/// </summary>
		public void ChangeSelection(long id)
		{
			ClickAction(id);

			if (IsMultiSelect)
			{
				_lastSelectedItemId = id;

				var item = _items.FirstOrDefault(x => x.Id == id) ?? _items.FirstOrDefault();

				if (item != null)
				{
					item.IsSelected = !item.IsSelected;

					if (item.IsSelected == false)
					{
						_selectedIds.Remove(id);
					}
					else if (!_selectedIds.Contains(id))
					{
						_selectedIds.Add(id);
					}
				}
			}
			else
			{
				var oldItem = _items.FirstOrDefault(x => x.Id == _lastSelectedItemId);
				var newItem = _items.FirstOrDefault(x => x.Id == id) ?? (IsDeselectEnabled ? null : _items.FirstOrDefault());

				if (newItem != null && (newItem != oldItem || IsDeselectEnabled))
				{
					if (oldItem != null)
					{
						oldItem.IsSelected = false;
					}

					if (newItem != oldItem)
					{
						newItem.IsSelected = true;
						_lastSelectedItemId = SelectedId = newItem.Id;
					}
					else
					{
						_lastSelectedItemId = SelectedId = 0;
					}
				}
			}
		}

		protected override async Task PopulateDataAsync()
		{
			// -1 matches no item until SetSelection assigns a real id.
			_lastSelectedItemId = -1;

			var items = await GetItemsAsync().ConfigureAwait(false);

			Items = new ExtendedObservableCollection<ISelectableViewModel>(items);

			if (Items == null)
			{
				Services.Nav.Instance.Pop();
			}
			else
			{
				_selectedIds = GetSelectedItemIds();

				// Single-select keeps only the first preselected id.
				if (!IsMultiSelect && _selectedIds.Count > 1)
				{
					_selectedIds.RemoveRange(1, _selectedIds.Count - 1);
				}
			}

			_selectedIds.ForEach(SetSelection);
			OnPropertyChanged(nameof(SelectedIds));
		}

		protected virtual async Task<IList<ISelectableViewModel>> GetItemsAsync() => await Task.FromResult(new List<ISelectableViewModel>()).ConfigureAwait(false);

		protected virtual List<long> GetSelectedItemIds() => new List<long> { 0 };

		void SetSelection(long id)
		{
			// An id with no matching item selects the first item, so the default { 0 } preselects
			// the first row when no item has id 0.
			var item = _items.FirstOrDefault(x => x.Id == id) ?? _items.FirstOrDefault();

			if (item != null)
			{
				item.IsSelected = true;
				_lastSelectedItemId = SelectedId = item.Id;
			}
		}
	}
}
