/*
 * Hosts three tabs (calendar, availability and time off) and switches among them through a
 * segmented control whose item index equals the ViewMode value. The page's own loading flag
 * mirrors whichever tab last raised an IsLoading change. The time-off tab reports hints back
 * through a command that fills Hint and shows the hint overlay. On appearing and on each mode
 * change, the active tab's OnAppearing runs and the screen is tracked for analytics under the mode
 * name.
 */
using Common.Analytics;
using Common.Infrastructure;
using Common.Services;
using Common.UI.CustomControls;
using Common.ViewModels;
using Core.Extensions;
using NordaTia.ViewModels.MyTime.Availability;
using NordaTia.ViewModels.MyTime.Calendar;
using NordaTia.ViewModels.MyTime.TimeOff;
using NordaTia.ViewModels.Shared;
using NordaTia.Views.MyTime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime
{
    [AnalyticsPage("MyTime")]
    public class MyTimeViewModel : BaseDetailPageViewModel
    {
        private ViewMode _mode;
        public IList<SegmentedItemViewModel> ModeItems { get; }
        public ViewMode Mode
        {
            get => _mode;
            set
            {
                if (SetProperty(ref _mode, value))
                {
                    // Item n is selected only when n equals the enum value, so the ModeItems order
                    // must follow the ViewMode declaration order.
                    ModeItems.ForEach((modeItem, n) =>
                    {
                        modeItem.IsSelected = (int)Mode == n;
                    });

                    ToastView.HideToast();
                    // Both flags are set on every switch, before the newly chosen tab's
                    // OnAppearing runs.
                    CalendarTabViewModel.NeedPopulateDataOnAppearing = true;
                    TimeOffTabViewModel.NeedPopulateDataOnAppearing = true;

                    TabViewModels[Mode].OnAppearing();
                    TrackTab();
                }
            }
        }

        public Dictionary<ViewMode, BaseTabViewModel> TabViewModels;

        private bool _isHintVisible;
        public bool IsHintVisible
        {
            get => _isHintVisible;
            set => SetProperty(ref _isHintVisible, value);
        }

        private string _hint;
        public string Hint
        {
            get => _hint;
            set => SetProperty(ref _hint, value);
        }

        public MyTimeViewModel()
        {
            TabViewModels = new Dictionary<ViewMode, BaseTabViewModel>
            {
                { ViewMode.Calendar, new CalendarTabViewModel() },
                { ViewMode.Availability, new AvailabilityTabViewModel() },
                { ViewMode.TimeOff, new TimeOffTabViewModel(new ThreadSafeCommand(OnShowHintCommand)) },
            };

            PageTitle = Resources.Multilingual.Labels.MyTime;

            ModeItems = new[]
            {
                Resources.Multilingual.Labels.Calendar,
                Resources.Multilingual.Labels.Availability,
                Resources.Multilingual.Labels.TimeOff
            }
                .Select((text, n) => new SegmentedItemViewModel
                {
                    Text = text,
                    SelectedCommand = new ThreadSafeCommand(() => Mode = (ViewMode)n),
                    IsSelected = (int)Mode == n
                })
                .ToList();

            // Subscribed once here, so every IsLoading change of any tab reaches
            // PropertyChangedHandler for the life of this object.
            TabViewModels.Values.ForEach((tabModel) =>
            {
                tabModel.PropertyChanged += PropertyChangedHandler;
            });
        }

        public override async void OnAppearing()
        {
            base.OnAppearing();

            var activeTabViewModel = TabViewModels[Mode];

            activeTabViewModel.OnAppearing();
            // Waits for the active tab's load to finish before PopulateData; with
            // ConfigureAwait(false) the rest may continue off the UI thread.
            await activeTabViewModel.DataLoadingTask.ConfigureAwait(false);

            PopulateData();

            TrackTab();
        }

        private void PropertyChangedHandler(object source, PropertyChangedEventArgs args)
        {
            // Matches on this class's IsLoading name, which equals the name the tab raises for its
            // own IsLoading.
            if (args.PropertyName == nameof(IsLoading))
            {
                if (source is BaseTabViewModel tabViewModel)
                {
                    IsLoading = tabViewModel.IsLoading;
                }
            }
        }

        private ICommand _hidePopupsCommand;
        public ICommand HidePopupsCommand
            => _hidePopupsCommand ?? (_hidePopupsCommand = new ThreadSafeCommand(OnHidePopupsCommand));

        private void OnShowHintCommand(object hint)
        {
            // The hint parameter must be a string; the cast throws on any other type.
            Hint = (string)hint;
            IsHintVisible = true;
        }

        private void OnHidePopupsCommand()
        {
            IsHintVisible = false;
        }

        private void TrackTab()
        {
            // The screen name is built from the enum name, e.g. MyTime.TimeOff.
            AnalyticsService.TrackScreen($"MyTime.{Mode.ToString()}");
        }

        public enum ViewMode
        {
            Calendar,
            Availability,
            TimeOff,
        }
    }
}
