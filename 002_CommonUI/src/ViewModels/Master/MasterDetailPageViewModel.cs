using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Extensions;
using Common.Infrastructure;
using Common.ViewModels;

namespace Common.UI.ViewModels.Master
{
	/// <summary>
	/// Master detail page view model.
	/// </summary>
	public abstract class MasterDetailPageViewModel : BasePageViewModel, IDisposable
	{
		/// <summary>
		/// Master page view model.
		/// </summary>
		protected MasterPageViewModel _masterViewModel;

		private DetailPageViewModel _detailViewModel;
		private bool _isPresented;
		private bool _isGestureEnabled;
		private ICommand _showMasterCommand;
		private ICommand _closeMasterCommand;
		private ICommand _selectLocationCommand;
		private ICommand _logOutCommand;

		/// <summary>
		/// Gets or sets master page view model.
		/// </summary>
		/// <value>Master page view model.</value>
		public virtual MasterPageViewModel MasterViewModel
		{
			get => _masterViewModel;
			set
			{
				// Commands are wired only when the value actually changes and is not null, so
				// clearing the master leaves nothing to wire.
				if (SetProperty(ref _masterViewModel, value) && value != null)
				{
					_masterViewModel.SelectLocationCommand = SelectLocationCommand;
					_masterViewModel.LogOutCommand = LogOutCommand;
					_masterViewModel.CloseMasterCommand = CloseMasterCommand;
				}
			}
		}

		/// <summary>
		/// Gets or sets detail view model.
		/// </summary>
		/// <value>Detail view model.</value>
		public DetailPageViewModel DetailViewModel
		{
			get => _detailViewModel;
			set
			{
				// Captured before the assignment; the first detail page set is not tracked as a
				// screen view, only later replacements are.
				var firstTime = _detailViewModel == null;
				if (SetProperty(ref _detailViewModel, value) && value != null)
				{
					// A method group converts to Action<bool>, so loading on the detail page
					// toggles the master gesture through the virtual SetMasterEnableAction.
					_detailViewModel.SetMasterEnableAction = SetMasterEnableAction;
					_detailViewModel.ShowMasterCommand = ShowMasterCommand;
					if (!firstTime)
					{
						var name = DetailViewModel.GetPageName<DetailPageViewModel>();
						AnalyticsService.TrackScreen(name);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this
		/// <see cref="MasterDetailPageViewModel"/> is presented.
		/// </summary>
		/// <value><c>true</c> if is presented; otherwise, <c>false</c>.</value>
		public bool IsPresented
		{
			get => _isPresented;
			set => SetProperty(ref _isPresented, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether this
		/// <see cref="MasterDetailPageViewModel"/> is gesture enabled.
		/// </summary>
		/// <value><c>true</c> if is gesture enabled; otherwise, <c>false</c>.</value>
		public bool IsGestureEnabled
		{
			get => _isGestureEnabled;
			set => SetProperty(ref _isGestureEnabled, value);
		}

		/// <summary>
		/// Show master page.
		/// </summary>
		/// <value>Show master command.</value>
		protected ICommand ShowMasterCommand => _showMasterCommand
			?? (_showMasterCommand = new ThreadSafeCommand(ShowMasterCommandHandler, shouldRunSynchronously: true));

		/// <summary>
		/// Gets close master page command.
		/// </summary>
		/// <value>Close master command.</value>
		protected ICommand CloseMasterCommand => _closeMasterCommand
			?? (_closeMasterCommand = new ThreadSafeCommand(CloseMasterCommandHandler));

		/// <summary>
		/// Select location command.
		/// </summary>
		/// <value>Select location command.</value>
		protected ICommand SelectLocationCommand => _selectLocationCommand
			?? (_selectLocationCommand = new ThreadSafeCommand(SelectLocation, shouldRunSynchronously: true));

		/// <summary>
		/// Logs out command.
		/// </summary>
		/// <value>Log out command.</value>
		protected ICommand LogOutCommand => _logOutCommand
			?? (_logOutCommand = new ThreadSafeCommand(async () => await LogOutCommandHandlerAsync().ConfigureAwait(false), shouldRunSynchronously: true));

		/// <summary>
		/// MasterDetailPageViewModel constructor.
		/// </summary>
		public MasterDetailPageViewModel()
		{
			IsGestureEnabled = true;
			IsPresented = false;
		}

		/// <summary>
		/// Sets the master enable action.
		/// </summary>
		/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
		public virtual void SetMasterEnableAction(bool isEnabled)
		{
			IsGestureEnabled = isEnabled;
		}

		/// <inheritdoc />
		public virtual void Dispose()
		{
			MasterViewModel.LogOutCommand = null;
			MasterViewModel = null;
			DetailViewModel.ShowMasterCommand = null;
			DetailViewModel.SetMasterEnableAction = null;
			DetailViewModel = null;
		}

		/// <summary>
		/// Handles show master command.
		/// </summary>
		protected virtual void ShowMasterCommandHandler()
		{
			IsPresented = true;
		}

		/// <summary>
		/// Handles close master command.
		/// </summary>
		protected virtual void CloseMasterCommandHandler()
		{
			IsPresented = false;
		}

		/// <summary>
		/// Handles log out command.
		/// </summary>
		/// <returns>The log out task.</returns>
		protected virtual async Task LogOutCommandHandlerAsync()
		{
			IsPresented = false;
			// The menu is closed first and given a short pause before LogOut runs.
			await Task.Delay(250).ConfigureAwait(false);
			LogOut();
		}
	}
}
