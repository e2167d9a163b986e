/*
 * Base view model for My Time tabs; it runs a tab's data load on a background task and tracks
 * IsLoading for PopulateData and IsRefreshing for RefreshCommand. Subclasses override
 * PopulateDataAsync with the real load, and both paths run it through Task.Run, swallow any
 * exception and clear their flag in finally. A refresh updates the side menu info before it
 * reloads the data.
 */
using NordaTia.Resources;
using NordaTia.ViewModels.MyTime;
using System.Threading.Tasks;
using System.Windows.Input;
using System;
using NordaTia.Infrastructure.DataServices;
using Autofac;
using Common.Infrastructure;
using Common.ViewModels;
namespace NordaTia.Views.MyTime
{
    public class BaseTabViewModel : BaseViewModel
    {
        private bool _isRefreshing;
        private ICommand _refreshCommand;
        private Task _populateDataAsyncTask;
        private bool _isFirstLoad = true;
        private bool _isLoading;
        /// <summary>
        /// The service is resolved from the container on every access rather than kept in a field.
        /// </summary>
        private SideMenuService SideMenuService => IoC.Container.Resolve<SideMenuService>();
        /// <summary>
        /// Callers can await a load in progress through this property; when none is running it
        /// returns an already completed task.
        /// </summary>
        public Task DataLoadingTask => _populateDataAsyncTask ?? Task.CompletedTask;
        public virtual bool IsLoading { get => _isLoading;  set { _ = SetProperty(ref _isLoading, value); } }
        /// <summary>
        /// OnFirstLoadChanged runs only when SetProperty reports a real change, so setting the same
        /// value again does not fire it.
        /// </summary>
        public bool IsFirstLoad { get => _isFirstLoad;  set { if (SetProperty(ref _isFirstLoad, value))
                    OnFirstLoadChanged(); } }
        public bool IsRefreshing { get => _isRefreshing;  set { _ = SetProperty(ref _isRefreshing, value); } }
        public ICommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new ThreadSafeCommand(OnRefreshCommand, 300));
        public string ToastMessage { get; set; }
        public virtual void OnAppearing() { }
        public async void PopulateData()
        {
            // A pending toast is shown for 3000 and then cleared, so later loads don't show it
            // again.
            if (!string.IsNullOrEmpty(ToastMessage))
            {
                Common.UI.CustomControls.ToastView.ShowToast(ToastMessage, AppResources.Styles.ToastViewStyle, 3000);
                ToastMessage = null;
            }
            try
            {
                IsLoading = true;
                // The task is stored before the await so DataLoadingTask can return it while the
                // load runs.
                _populateDataAsyncTask = Task.Run(PopulateDataAsync);
                await _populateDataAsyncTask.ConfigureAwait(false);
                _populateDataAsyncTask = null;
            }
            catch (Exception) { }
            finally
            {
                IsLoading = false;
            }
        }
        protected virtual Task PopulateDataAsync() => Task.CompletedTask;
        protected virtual void OnFirstLoadChanged() { }
        /// <summary>
        /// Because of the null-conditional call, a null asyncRequest makes this return null rather
        /// than a completed task.
        /// </summary>
        protected Task Load(Func<BaseTabViewModel, Task> asyncRequest) => asyncRequest?.Invoke(this);
        private async void OnRefreshCommand()
        {
            try
            {
                IsRefreshing = true;
                // The side menu is updated before the tab data, and its result is discarded.
                _ = await SideMenuService.UpdateSideMenuInfoAsync().ConfigureAwait(false);
                await Task.Run(PopulateDataAsync).ConfigureAwait(false);
            }
            catch (Exception) { }
            finally
            {
                IsRefreshing = false;
            }
        }
        public delegate Task DataLoader(Func<BaseTabViewModel, Task> asyncRequest);
    }
}
