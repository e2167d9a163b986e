/*
 * Shows the user's default weekly availability and opens the edit page. On each appearance it
 * shows a one-time success toast if AvailabilitySubmittedSuccessfully was set. It then reloads the
 * data, unless PopulateOnAppearing was cleared, in which case it only resets that flag. Loading
 * fetches the week from MyTimeService, fills the header text and item list, and scrolls to the
 * top. The edit button is shown only after a successful load, which is what makes
 * _availabilityData available to the edit command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Services;
using Common.ViewModels;
using Core.Collections;
using System.Threading.Tasks;
using NordaTia.Models.MyTime;
using NordaTia.Pages.Availability;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Views.MyTime;
using Xamarin.Forms;
using Common.Infrastructure;
using Common.UI.CustomControls;
using Common.Infrastructure.Extensions;
using Common.Models;

namespace NordaTia.ViewModels.MyTime.Availability
{
    public class AvailabilityTabViewModel : BaseTabViewModel
    {
        private DateTime? _beginningDate;
        private string _beginningDateString;
        private ICommand _editAvailabilityCommand;
        /// <summary>
        /// The collection kind depends on DeviceExtensions.OnPlatform; PopulateDataAsync matches it
        /// by either refilling this collection in place or replacing Items.
        /// </summary>
        private IList<BaseViewModel> _items = DeviceExtensions.OnPlatform<IList<BaseViewModel>>(new ExtendedObservableCollection<BaseViewModel>());
        private DefaultAvailabilityWeekModel _availabilityData;
        private ScrolledIndexPathModel _availabilityScrollPosition;
        private bool _isEditButtonVisible;

        protected MyTimeService MyTimeService { get; }

        public ICommand EditAvailabilityCommand
        {
            get { return _editAvailabilityCommand ?? (_editAvailabilityCommand = new ThreadSafeCommand(OnEditAvailabilityCommand, 300)); }
        }

        /// <summary>
        /// Hides the base member with a static one. It is cleared after the edit page opens, so the
        /// next appearance skips one reload, and is then set back to true.
        /// </summary>
        public new static bool PopulateOnAppearing { get; set; } = true;

        /// <summary>
        /// One-shot flag: OnAppearing reads it and resets it, so the success toast shows once.
        /// </summary>
        public static bool AvailabilitySubmittedSuccessfully { get; set; }

        public string BeginningDateString
        {
            get => _beginningDateString;
            set => SetProperty(ref _beginningDateString, value);
        }

        public DateTime? BeginningDate
        {
            get => _beginningDate;
            set
            {
                _beginningDate = value;
                OnPropertyChanged(nameof(BeginningDate));
            }
        }

        public IList<BaseViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public ScrolledIndexPathModel AvailabilityScrollPosition
        {
            get => _availabilityScrollPosition;
            set => SetProperty(ref _availabilityScrollPosition, value);
        }

        public bool IsEditButtonVisible
        {
            get => _isEditButtonVisible;
            set => SetProperty(ref _isEditButtonVisible, value);
        }

        public AvailabilityTabViewModel()
        {
            MyTimeService = IoC.Container.Resolve<MyTimeService>();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            if (AvailabilitySubmittedSuccessfully)
            {
                ToastView.ShowToast(Resources.Multilingual.Labels.AvailabilitySubmitSuccess, Resources.AppResources.Styles.ToastViewStyle);
                AvailabilitySubmittedSuccessfully = false;
            }

            if (PopulateOnAppearing)
            {
                PopulateData();
            }
            else
            {
                PopulateOnAppearing = true;
            }
        }

        protected override async Task PopulateDataAsync()
        {
            await base.PopulateDataAsync().ConfigureAwait(false);

            var result = await MyTimeService.GetDefaultAvailabilityWeekAsync().ConfigureAwait(false);

            if (result.Success)
            {
                _availabilityData = result.Data;
                BeginningDate = _availabilityData.AvailabilityStartDate;
                // A null start date selects the plain default-availability label; otherwise the
                // beginning label is shown alongside BeginningDate.
                BeginningDateString = _availabilityData.AvailabilityStartDate == null ? Resources.Multilingual.Labels.DefaultAvailability : Resources.Multilingual.Labels.DefaultAvailabilityBeginning;

                // Because of the ?. cast, the in-place branch does nothing if Items holds anything
                // other than an ExtendedObservableCollection.
                DeviceExtensions.OnPlatform(() =>
                {
                    (Items as ExtendedObservableCollection<BaseViewModel>)?.ResetRange(AvailabilityHelper.GetAvailabilityItems(_availabilityData.Days, true));
                },
                () =>
                {
                    Items = AvailabilityHelper.GetAvailabilityItems(_availabilityData.Days, true);
                });

                // Requests a scroll back to position (0, 0) at the start after each load, with
                // animated correction.
                AvailabilityScrollPosition = new ScrolledIndexPathModel(0, 0, ScrollToPosition.Start) { UseAnimationForCorrection = true };
            }
            else
            {
                await BaseApp.ShowError(result).ConfigureAwait(false);
            }
            // Hidden after a failed load, so editing is not offered when the data did not arrive.
            IsEditButtonVisible = result.Success;
        }

        /// <summary>
        /// The edit page gets a clone, so changes there leave _availabilityData untouched until the
        /// next load. PopulateOnAppearing is cleared after the push, which spares one reload when
        /// this tab reappears. With no allowed week start dates, an alert is shown on the main
        /// thread and the data is reloaded.
        /// </summary>
        private async void OnEditAvailabilityCommand()
        {
            if (_availabilityData.AllowedWeekStartDates.Any())
            {
                var clonedAvailabilityData = (DefaultAvailabilityWeekModel)_availabilityData.Clone();
                await Nav.Instance.Push(() => new EditAvailabilityPage(clonedAvailabilityData)).ConfigureAwait(false);
                PopulateOnAppearing = false;
            }
            else
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await BaseApp.NavPage.DisplayAlert(Resources.Multilingual.Labels.Alert, Resources.Multilingual.Labels.NoCalendarSetUp, Common.Resources.Multilingual.CommonLabels.Ok).ConfigureAwait(false);
                }).ConfigureAwait(false);
                PopulateData();
            }
        }
    }
}
