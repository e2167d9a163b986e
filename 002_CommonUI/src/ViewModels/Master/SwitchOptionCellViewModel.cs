namespace Common.UI.ViewModels.Master
{
	/// <summary>
	/// Switch option cell view model.
	/// </summary>
	public class SwitchOptionCellViewModel : MasterOptionCellViewModel
	{
		private bool _isEnabled;

		/// <summary>
		/// Gets or sets a value indicating whether this
		/// <see cref="SwitchOptionCellViewModel"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if is enabled; otherwise, <c>false</c>.</value>
		public bool IsEnabled
		{
			get => _isEnabled;
			set
			{
				// The command runs only on a real change, receiving the new state; setting the
				// same value does nothing.
				if (SetProperty(ref _isEnabled, value))
				{
					Command?.Execute(_isEnabled);
				}
			}
		}
	}
}
