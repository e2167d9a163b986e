/*
 * Base view model for pages. It reports page-open timing to the page performance tracker, exposes
 * loading, refreshing, title and bar-height properties, and supplies Back, Refresh and Save
 * commands. RefreshCommand runs PopulateData, which sets IsLoading, runs PopulateDataAsync on the
 * thread pool, sends errors to analytics, and clears the loading flags. Derived pages override
 * PopulateDataAsync to load their data, while OnAppearing and PopulateData report the later timing
 * stages.
 */
using Autofac;
using Common.Enums;
using Common.Extensions;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.PerformanceMonitoring;
using Common.Resources;
using Common.Resources.Multilingual;
using Common.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Common.ViewModels
{
	public abstract class BasePageViewModel : BaseViewModel, IAnimatable
	{
		protected AnalyticsService AnalyticsService { get; } = AnalyticsService.Instance;

		protected ILoginService LoginService { get; private set; }

		protected BasePageViewModel()
		{
			// Open timing starts only for view model types that have a page name.
			if (!string.IsNullOrWhiteSpace(PageViewModelExtension.GetPageName(GetType())))
			{
				IoC.Container.Resolve<IPagePerformanceTracker>().OpenPageStarted(GetType());
			}

			LoginService = IoC.Container.Resolve<ILoginService>();
			NavigationBarHeight = AppResources.Constants.NavigationBarHeight;
			// IsFirstLoad stays true until the first PopulateData finishes, whether it succeeds or
			// fails.
			IsFirstLoad = true;
		}

		public bool IsFirstLoad { get; set; }

		protected ICommand _backCommand;

		protected ICommand _refreshCommand;

		protected ICommand _saveCommand;

		private bool _isLoading;

		private bool _isRefreshing;

		private string _pageTitle;

		private int _navigationBarHeight;

		private int _footerBarHeight;

		public string PageTitle
		{
			get => _pageTitle;
			set => SetProperty(ref _pageTitle, value);
		}

		public virtual bool IsLoading
		{
			get => _isLoading;
			set => SetProperty(ref _isLoading, value);
		}

		public bool IsRefreshing
		{
			get => _isRefreshing;
			set => SetProperty(ref _isRefreshing, value);
		}

		public virtual string LoadingIndicatorText => CommonLabels.LoadingIndicatorText;
		
		public int NavigationBarHeight
		{
			get => _navigationBarHeight;
			set => SetProperty(ref _navigationBarHeight, value);
		}

		public int FooterBarHeight
		{
			get => _footerBarHeight;
			set => SetProperty(ref _footerBarHeight, value);
		}

		public void SetFooterBarHeight(int newHeight, bool withAnimation = false)
		{
			if (withAnimation)
			{
				// Animates from the current height to the new one over 250 ms, stepping every 16
				// ms. Each step truncates to int, so 40.7 becomes 40.
				var animation = new Animation(value => FooterBarHeight = (int) value, _footerBarHeight, newHeight, Easing.Linear);

				animation.Commit(this, "ChangeFooterBarHeight", 16, 250);
			}
			else
			{
				FooterBarHeight = newHeight;
			}
		}

		public void SetNavigationBarHeight(int newHeight, bool withAnimation = false)
		{
			if (withAnimation)
			{
				var animation = new Animation(value => NavigationBarHeight = (int)value, _navigationBarHeight, newHeight, Easing.Linear);

				// Uses its own animation name, separate from the footer's.
				animation.Commit(this, "ChangeNavigationBarHeight", 16, 250);
			}
			else
			{
				NavigationBarHeight = newHeight;
			}
		}

		/// <summary>
		/// Each command is created on first access and cached in its protected field, so a derived
		/// class can assign the field first to supply its own command.
		/// </summary>
		public virtual ICommand BackCommand => _backCommand ?? (_backCommand = new ThreadSafeCommand(Back, 300, false));

		public virtual ICommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new ThreadSafeCommand(PopulateData, 300, false));

		/// <summary>
		/// Save is wrapped in an async lambda so that the Task-returning method fits the command.
		/// </summary>
		public virtual ICommand SaveCommand => _saveCommand ?? (_saveCommand = new ThreadSafeCommand(async arg => await Save(arg).ConfigureAwait(false), 300, false));

		public virtual void Back()
		{
			Nav.Instance.Pop();
		}

		public virtual void OnAppResume()
		{

		}
		
		public virtual void OnAppearing()
		{
			IoC.Container.Resolve<IPagePerformanceTracker>().PageOpened();
		}

		/// <summary>
		/// async void: exceptions from PopulateDataAsync are caught and tracked. The finally block
		/// reports loading and opening as finished and clears IsLoading and IsFirstLoad even when
		/// loading fails.
		/// </summary>
		public virtual async void PopulateData()
		{
			try
			{
				IoC.Container.Resolve<IPagePerformanceTracker>().DataLoadingStarted();

				this.IsLoading = true;

				// ConfigureAwait(false) means the finally block may run off the UI thread.
				await Task.Run(PopulateDataAsync).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				AnalyticsService.TrackError(ex);
			}
			finally
			{
				IoC.Container.Resolve<IPagePerformanceTracker>().LoadingDataFinished().OpenPageFinished();

				this.IsFirstLoad = this.IsLoading = false;
			}
		}

		public virtual Task Save(object arg)
		{
			return Task.CompletedTask;
		}

		public virtual async void SelectLocation()
		{
			// Connection checks stop before the location selection page opens.
			BaseAppSettings.Instance.NeedToCheckConnectionStatus = false;

			await BaseApp.PushCommonPage(CommonPageIndex.SelectLocation).ConfigureAwait(false);
		}

		public virtual void LogOut()
		{
			BaseApp.LogOut();
		}

		// NOTE: Batch Begin and End methods have to be overridden into each page
		// cause if we do this into the base - all pages become in batch mode
		public void BatchBegin()
		{
		}

		public void BatchCommit()
		{
		}

		/// <summary>
		/// An override that does not call base leaves IsRefreshing unchanged, so the
		/// pull-to-refresh indicator keeps showing.
		/// </summary>
		protected virtual async Task PopulateDataAsync()
		{
			// Current loading finished (it's a complex process if RefreshCommand executed due to pull to refresh)
			this.IsRefreshing = false;

			await Task.CompletedTask.ConfigureAwait(false);
		}
	}
}
