using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Common.UI.ViewModels.Master
{
	/// <inheritdoc />
	public abstract class CrossCuttingMasterPageViewModel : MasterPageViewModel
	{
		private bool _isHeaderSelected;

		/// <summary>
		/// Gets or sets the change page command.
		/// </summary>
		/// <value>The change page command.</value>
		public ICommand ChangePageCommand { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="CrossCuttingMasterPageViewModel"/> is header selected.
		/// </summary>
		/// <value><c>true</c> if is header selected; otherwise, <c>false</c>.</value>
		public bool IsHeaderSelected
		{
			get => _isHeaderSelected;
			set => SetProperty(ref _isHeaderSelected, value);
		}

		/// <inheritdoc />
		public override void PopulateData()
		{
			// Replaces the base option list with an empty one, so the change-location item the
			// base would add never appears here.
			OnPropertyChanged(nameof(LocationName));
			Options = new ObservableCollection<MasterOptionCellViewModel>();
		}

		/// <summary>
		/// Selects the header.
		/// </summary>
		public virtual void SelectHeader()
		{

		}

		/// <summary>
		/// Changes the page.
		/// </summary>
		/// <param name="pageType">Page type.</param>
		/// <param name="tappedOption">Tapped option.</param>
		protected virtual void ChangePage(Type pageType, object tappedOption)
		{
			// The page change runs first, then exactly one option, the tapped one, stays marked
			// selected; all others are cleared by reference comparison.
			ChangePageCommand?.Execute(pageType);
			Options?.ForEach(item => item.IsSelected = item == tappedOption);
		}
	}
}
