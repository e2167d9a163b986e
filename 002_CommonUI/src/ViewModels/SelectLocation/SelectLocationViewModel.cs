/*
 * Location picker page. PopulateDataAsync maps every location from the locations service into row
 * models and shows them all; a non-empty SearchText filters that full list by case-insensitive
 * substring through SearchInvoker, and LoadLocationItems rebuilds Locations from the filter result
 * or the full list in chunks of ChunkSize. Tapping a row calls SelectLocation, which sets the
 * location and navigates to release notes or login; a false result logs the user out.
 */
using Autofac;
using AutoMapper;
using Common.Analytics;
using Common.Enums;
using Common.Extensions;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Models;
using Common.Resources.Multilingual;
using Common.ViewModels;
using Core.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace Common.UI.ViewModels.SelectLocation
{
	[AnalyticsPage("SelectLocation")]
	public class SelectLocationViewModel : BasePageViewModel
    {
        private const int ChunkSize = 100;

        /// <summary>
        /// Number of rows shown now; LoadLocationItems widens the next chunk from it, and a search
        /// text change resets it to 0.
        /// </summary>
        private int _loadedItemsCount;
        private bool _canLoadMoreItems;

        /// <summary>
        /// Full mapped list; _searchResult holds the filtered subset, or null when the search is
        /// empty, and _locations is what the page binds.
        /// </summary>
        private IList<SelectLocationItemViewModel> _allLocations;
        private IList<SelectLocationItemViewModel> _searchResult;
        private IList<SelectLocationItemViewModel> _locations;
        private string _searchText;

        private ICommand _cancelCommand;
        private ICommand _tapCommand;
        private CommandInvoker _searchInvoker;

        public IList<SelectLocationItemViewModel> Locations
        {
            get { return _locations; }
            set
            {
                _locations = value;
                OnPropertyChanged(nameof(Locations));
                OnPropertyChanged(nameof(IsNoResultsFoundVisible));
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Only a real change resets paging and refilters; empty text drops the filter and
                // reloads from the full list at once, while other text goes through the search
                // invoker.
                if (_searchText != value)
                {
                    _searchText = value;
                    _loadedItemsCount = 0;

                    OnPropertyChanged(nameof(SearchText));
                    OnPropertyChanged(nameof(ShowCancelButton));

                    if (string.IsNullOrEmpty(_searchText))
                    {
                        _searchResult = null;
                        LoadLocationItems();
                    }
                    else
                    {
                        SearchInvoker.InvokeAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Built once; the command replaces _searchResult with the locations whose names contain
        /// the text ignoring case (e.g. "par" matches "Paris"), and LoadLocationItems is passed as
        /// the completion callback so the list is rebuilt afterwards.
        /// </summary>
        public CommandInvoker SearchInvoker => _searchInvoker =
            _searchInvoker ??
            new CommandInvoker(new Command(() =>
            {
                _searchResult = _allLocations
                .Where(x => x.Name.Contains(SearchText, StringComparison.OrdinalIgnoreCase))
                .ToList();
            }), 500, notifyCommandCompleted: LoadLocationItems);

        public bool ShowCancelButton => Device.Idiom == TargetIdiom.Phone && !string.IsNullOrEmpty(SearchText);
        /// <summary>
        /// True when Locations is null or empty.
        /// </summary>
        public bool IsNoResultsFoundVisible => !Locations?.Any() ?? true;
        /// <summary>
        /// Row index of the current location in section 0, or null when the list is null or holds
        /// no current location.
        /// </summary>
        public ScrolledIndexPathModel CurrentIndexPath => _locations
                                                            ?.FindIndex(item => item.IsCurrentLocation)
                                                            .Let(index => index != -1
                                                            ? new ScrolledIndexPathModel(index, 0)
                                                            : null);

        public ICommand CancelCommand => _cancelCommand =
            _cancelCommand ??
            new ThreadSafeCommand(() => { SearchText = string.Empty; });

		public bool CanLoadMoreItems
		{
			get => _canLoadMoreItems;
			private set
			{
				_canLoadMoreItems = value;
				OnPropertyChanged(nameof(CanLoadMoreItems));
			}
		}

        /// <summary>
        /// Shows the loading state around the selection and clears it in finally even if
        /// SelectLocation throws; success is tracked as an analytics event, and any false result
        /// logs out.
        /// </summary>
        public ICommand TapCommand => _tapCommand =
            _tapCommand ??
            new ThreadSafeCommand(async arg =>
            {
                if (arg is SelectLocationItemViewModel item)
                {
                    try
                    {
                        IsLoading = true;
                        if (await SelectLocation(item.Id).ConfigureAwait(false))
                        {
                            AnalyticsService.TrackEvent(new LocationEvent
                            {
                                LocationName = item.Name
                            });
                        }
                        else
                        {
                            LogOut();
                        }
                    }
                    finally
                    {
                        IsLoading = false;
                    }
                }
            });

        private static ILoginService LoginService => IoC.Container.Resolve<ILoginService>();
        private static ILocationsService LocationsService => IoC.Container.Resolve<ILocationsService>();

        public SelectLocationViewModel()
        {
            PageTitle = CommonLabels.SelectLocationPageTitle;
        }

        /// <summary>
        /// Runs SetLocationAsync on the thread pool. Returns true only when the location was set
        /// and the app may log in, after pushing release notes or login and calling
        /// RemoveAll(false); missing permission shows an alert on the main thread, and both that
        /// and a failed set return false.
        /// </summary>
        public static async Task<bool> SelectLocation(long id, bool checkHostAccess = true)
        {
            bool isSuccess = await Task.Run(() => LocationsService.SetLocationAsync(id, checkHostAccess))
                .ConfigureAwait(false);

            if (isSuccess)
            {
                if (PermissionHelper.CanApplicationLogin)
                {
                    await BaseApp.PushCommonPage(BaseApp.NeedDisplayReleaseNotes
                        ? CommonPageIndex.ReleaseNotes
                        : CommonPageIndex.Login)
                        .ConfigureAwait(false);

                    await Services.Nav.Instance.RemoveAll(false).ConfigureAwait(false);

                    return true;
                }
                else
                {
                    await BeginInvokeOnMainThreadAsync(async () =>
                    {
                        await BaseApp.NavPage.DisplayAlert(CommonLabels.PermissionsTitle,
                            CommonLabels.HasNoPermissions,
                            CommonLabels.Ok)
                            .ConfigureAwait(false);
                    }).ConfigureAwait(false);
                }
            }

            return false;
        }

        public void LoadLocationItems()
        {
            // Each call shows one more chunk: with 250 items, the first call takes 100, the next
            // 200, then all 250, and only then does CanLoadMoreItems turn false.
            Device.BeginInvokeOnMainThread(() =>
            {
                // An active search result takes precedence over the full list.
                var items = _searchResult ?? _allLocations;
                var newItems = items
                    .Take(ChunkSize + _loadedItemsCount);

                Locations = new List<SelectLocationItemViewModel>(newItems);
                _loadedItemsCount = newItems.Count();
                CanLoadMoreItems = Locations.Count < items.Count;
            });
        }

        protected override async Task PopulateDataAsync()
        {
            // Shows the whole list at once with more-loading off, then notifies CurrentIndexPath
            // so the page can scroll to the current location.
            _allLocations = Mapper.Map<IList<SelectLocationItemViewModel>>(LocationsService.GetAllLocations());
            Locations = new List<SelectLocationItemViewModel>(_allLocations);
            CanLoadMoreItems = false;

            OnPropertyChanged(nameof(CurrentIndexPath));

            await Task.CompletedTask.ConfigureAwait(false);
        }
    }
}
