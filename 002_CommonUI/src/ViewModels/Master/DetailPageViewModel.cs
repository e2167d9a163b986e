using System;
using System.Windows.Input;
using Common.ViewModels;

namespace Common.UI.ViewModels.Master
{
	/// <summary>
	/// Detail page view model.
	/// </summary>
	public class DetailPageViewModel : BasePageViewModel
	{
		private ICommand _showMasterCommand;

		/// <summary>
		/// Gets a value indicating whether this <see cref="DetailPageViewModel"/> is loading.
		/// </summary>
		/// <value><c>true</c> if is loading; otherwise, <c>false</c>.</value>
		public override bool IsLoading
		{
			get => base.IsLoading;
			set
			{
				base.IsLoading = value;
				// Reads back the stored value so the master is disabled exactly while this detail
				// page loads.
				SetMasterEnableAction?.Invoke(!IsLoading);
			}
		}

		/// <summary>
		/// Gets or sets set master enable action.
		/// </summary>
		/// <value>Set master enable action.</value>
		public Action<bool> SetMasterEnableAction { get; set; }

		/// <summary>
		/// Gets or sets show master command.
		/// </summary>
		/// <value>Show master command.</value>
		public virtual ICommand ShowMasterCommand
		{
			get => _showMasterCommand;
			set
			{
				_showMasterCommand = value;
				OnPropertyChanged(nameof(ShowMasterCommand));
			}
		}
	}
}
