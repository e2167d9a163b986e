/*
 * Master page whose selection can be saved and restored through IRestorablePage. SaveState records
 * whether the header is selected and the restoring tag of the first selected option. RestoreState
 * repopulates the options first, then either reselects the header or re-runs the command of the
 * option with the saved tag.
 */
using System.Linq;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.ViewModels.Master;

using Xamarin.Forms;

namespace Common.UI.Pages.Master
{
	public class CrossCuttingMasterPage<TMasterPageViewModel>
		: BaseMasterPage<TMasterPageViewModel>, IRestorablePage<CrossCuttingMasterPage<TMasterPageViewModel>.PageState>
		where TMasterPageViewModel : CrossCuttingMasterPageViewModel, new()
	{
		public class PageState
		{
			public bool IsHeaderSelected { get; set; }
			public string RestoringTag { get; set; }
		}

		public CrossCuttingMasterPage<TMasterPageViewModel>.PageState SaveState()
		{
			return new CrossCuttingMasterPage<TMasterPageViewModel>.PageState
			{
				IsHeaderSelected = ViewModel.IsHeaderSelected,
				RestoringTag = ViewModel.Options?.FirstOrDefault(x => x.IsSelected)?.RestoringTag
			};
		}

		public void RestoreState(CrossCuttingMasterPage<TMasterPageViewModel>.PageState state)
		{
			// Options must be populated before the tag lookup below, otherwise the search may find
			// nothing.
			ViewModel.PopulateData();

			// A selected header wins, and the saved tag is then ignored; an unmatched tag or a
			// null command does nothing.
			if (state.IsHeaderSelected)
			{
				ViewModel.SelectHeader();
			}
			else if (state.RestoringTag != null)
			{
				MasterOptionCellViewModel opt = ViewModel.Options?.FirstOrDefault(x => x.RestoringTag == state.RestoringTag);
				opt?.Command?.Execute(opt);
			}
		}
	}
}
