using System.Collections.ObjectModel;
using System.Windows.Input;
using Common.Helpers;
using Common.ViewModels;
using Xamarin.Forms;

namespace Common.UI.ViewModels.Master
{
	/// <summary>
	/// Master page view model.
	/// </summary>
	public abstract class MasterPageViewModel : BaseViewModel
	{
		private ICommand _selectLocationCommand;
		private ICommand _logOutCommand;
		private ObservableCollection<MasterOptionCellViewModel> _options;

		/// <summary>
		/// Gets title of master page.
		/// </summary>
		/// <value>Title of master page.</value>
		public virtual string TitleString => Common.Resources.Multilingual.CommonLabels.MasterPageTitle;

		/// <summary>
		/// Gets user of master page.
		/// </summary>
		/// <value>User of master page.</value>
		public string UserName => BaseAppSettings.Instance.CurrentUser.Value;

		/// <summary>
		/// Gets location name of master page.
		/// </summary>
		/// <value>Location name of master page.</value>
		public virtual string LocationName => BaseAppSettings.Instance.CurrentLocation.Value;

		/// <summary>
		/// Gets image source of master page.
		/// </summary>
		/// <value>Image source of master page.</value>
		public ImageSource LocationImage => ImageSourceHelper.GetImageSource("location_icon", "Master");

		/// <summary>
		/// Gets or sets select location command.
		/// </summary>
		/// <value>Location command.</value>
		public ICommand SelectLocationCommand
		{
			get => _selectLocationCommand;
			set => SetProperty(ref _selectLocationCommand, value);
		}

		/// <summary>
		/// Gets or sets close master command.
		/// </summary>
		/// <value>Close master command.</value>
		public ICommand CloseMasterCommand { get; set; }

		/// <summary>
		/// Gets or sets observable collection of master option cells.
		/// </summary>
		/// <value>Observable collection of master option cells.</value>
		public virtual ObservableCollection<MasterOptionCellViewModel> Options
		{
			get => _options;
			set => SetProperty(ref _options, value);
		}

		/// <summary>
		/// Gets or sets logg out command.
		/// </summary>
		/// <value>Log out command.</value>
		public ICommand LogOutCommand
		{
			get => _logOutCommand;
			set => SetProperty(ref _logOutCommand, value);
		}

		/// <summary>
		/// Populate data after page save state restored.
		/// </summary>
		public virtual void PopulateData()
		{
			// Raised so a location change since the last display is redrawn.
			OnPropertyChanged(nameof(LocationName));
			// A fresh collection is assigned, so bindings see one Options change rather than a
			// cleared and refilled list.
			Options = new ObservableCollection<MasterOptionCellViewModel>();
			if (BaseAppSettings.Instance.CanShowSelectLocation)
			{
				// Uses the command current at this moment; setting SelectLocationCommand later
				// does not update this item.
				Options.Add(new MasterOptionCellViewModel
				{
					Text = Common.Resources.Multilingual.CommonLabels.ChangeLocationMenuItem,
					Command = SelectLocationCommand
				});
			}
		}

		/// <summary>
		/// Load data when the MasterPageViewModel appears
		/// </summary>
		public virtual void OnParentAppearing()
		{

		}

		/// <summary>
		/// Clear all data when the MasterPageViewModel disappears
		/// </summary>
		public virtual void OnParentDisappearing()
		{

		}

		/// <summary>
		/// Navigates to a start master page.
		/// </summary>
		public abstract void NavigateDefaultPage();
	}
}
