using System;
using System.Windows.Input;
using Common.Extensions;
using Common.Infrastructure;
using Common.ViewModels;

namespace Common.UI.ViewModels.Master
{
	/// <summary>
	/// Master detail page view model.
	/// </summary>
	public class CrossCuttingMasterDetailPageViewModel : MasterDetailPageViewModel
	{
		private ICommand _changePageCommand;
		private Type _detailPageType;

		/// <summary>
		/// Gets or sets master page view model.
		/// </summary>
		/// <value>Master page view model.</value>
		public override MasterPageViewModel MasterViewModel
		{
			get => base.MasterViewModel;
			set
			{
				// The base setter assigns the shared select-location, log-out and close commands
				// first; this then adds the page-change command that only the cross-cutting master
				// uses.
				base.MasterViewModel = value;
				if (value is CrossCuttingMasterPageViewModel crossCuttingMaster)
				{
					crossCuttingMaster.ChangePageCommand = ChangePageCommand;
				}
			}
		}

		/// <summary>
		/// Gets or sets detail page type.
		/// </summary>
		/// <value>Detail page type.</value>
		public Type DetailPageType
		{
			get => _detailPageType;
			set => SetProperty(ref _detailPageType, value);
		}

		/// <summary>
		/// Change page command.
		/// </summary>
		/// <value>Change page command.</value>
		protected ICommand ChangePageCommand => _changePageCommand
			?? (_changePageCommand = new ThreadSafeCommand(pageType => DetailPageType = pageType as Type));
	}
}
