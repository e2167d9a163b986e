namespace Common.UI.ViewModels.Master
{
	/// <summary>
	/// Option with bubble cell view model.
	/// </summary>
	public class OptionWithBubbleCellViewModel : MasterOptionCellViewModel
	{
		private long _count;

		/// <summary>
		/// Gets or sets count.
		/// </summary>
		/// <value>Count.</value>
		public long Count
		{
			get => _count;
			// Setting the same value raises no change notification.
			set => SetProperty(ref _count, value);
		}
	}
}
