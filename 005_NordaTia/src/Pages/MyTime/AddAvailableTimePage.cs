/*
 * Builds an editor for one available-time range: an all-day switch and start and end date-time
 * rows, each view bound to a child of the page's view model, above a Save button. The button's
 * command, enabled state and opacity all come from the view model's save command and IsSaveEnabled
 * flag. The page can snapshot its entries into a State object and put them back later; restoring
 * re-runs time setup, reapplies the saved edits, revalidates the range and flags the view model as
 * restored.
 */
using System;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyTime.TimeOffRequest;
using NordaTia.Views.MyProfile;
using NordaTia.Views.MyTime.TimeOffRequest;
using Xamarin.Forms;
using NordaTia.Views;
using Common.Resources.Multilingual;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using Common.Infrastructure.PageRestore.Interfaces;

namespace NordaTia.Pages.MyTime
{
    public class AddAvailableTimePage : BaseNavigationPage<AddAvailableTimeViewModel>, IRestorablePage<AddAvailableTimePage.State>
    {
        /// <summary>
        /// Snapshot used to rebuild the page; CurrentStartDate and CurrentEndDate hold the child
        /// rows' edited values, while StartTime and EndTime hold the view model's own times and are
        /// fed back through InitTimes.
        /// </summary>
        public class State
        {
            public bool IsAllDay { get; set; }
            public DateTime CurrentStartDate { get; set; }
            public DateTime CurrentEndDate { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
        }

        RowSwitchView _allDayView;
        TimeOffRequestDateTimeLayoutView _startTimeView, _endTimeView;
        ExtendedButton _submitButton;
        StackLayout _mainLayout;

        public AddAvailableTimePage() : base(hasGradient: false)
        {
        }

        /// <summary>
        /// Either bound may be null; both are handed unchanged to InitTimes, which the
        /// parameterless constructor never calls.
        /// </summary>
        public AddAvailableTimePage(DateTime? startTime, DateTime? endTime)  : base(hasGradient: false)
        {
            ViewModel.InitTimes(startTime, endTime);
        }

        public State SaveState() => new State
        {
            IsAllDay = ViewModel.AllDayViewModel.IsToggled,
            CurrentStartDate = ViewModel.StartTimeViewModel.DateTime,
            CurrentEndDate = ViewModel.EndTimeViewModel.DateTime,
            StartTime = ViewModel.StartTime,
            EndTime = ViewModel.EndTime
        };

        public void RestoreState(State state)
        {
            // Times are initialised first, so the saved switch and row values written below are
            // the last values set on the child view models.
            ViewModel.InitTimes(state.StartTime, state.EndTime);

            ViewModel.AllDayViewModel.IsToggled = state.IsAllDay;
            ViewModel.StartTimeViewModel.DateTime = state.CurrentStartDate;            
            ViewModel.EndTimeViewModel.DateTime = state.CurrentEndDate;            

            // Validation runs only after both rows hold their restored values, so the range check
            // sees the restored pair rather than a half-restored one.
            ViewModel.ValidateTimeRange();
            ViewModel.FromRestoreState = true;
        }

        protected override void Initialize()
        {
            _allDayView = new RowSwitchView
            {
                ViewModel = ViewModel.AllDayViewModel,
                IsVisible = true
            };
            _startTimeView = new TimeOffRequestDateTimeLayoutView
            {
                ViewModel = ViewModel.StartTimeViewModel
            };
            _endTimeView = new TimeOffRequestDateTimeLayoutView
            {
                ViewModel = ViewModel.EndTimeViewModel
            };

            // The three views join Subviews before base.Initialize runs, and the same instances
            // are then placed in the main layout.
            Subviews.Add(_allDayView);
            Subviews.Add(_startTimeView);
            Subviews.Add(_endTimeView);

            base.Initialize();

            _submitButton = new ExtendedButton
            {
                Text = CommonLabels.Save,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                ContentInsets = SafeAreaResources.ButtonMainContentInsets,
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };

            _mainLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                Spacing = 0,
                Children =
                {
                    _allDayView,
                    _startTimeView,
                    _endTimeView
                }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
                VerticalOptions = LayoutOptions.Fill,
                Children =
                {
                    _mainLayout,
                    _submitButton
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _submitButton.SetStyle(Styles.Buttons.ButtonMain);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _submitButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
            _submitButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsSaveEnabled));
            // Opacity follows the same flag as IsEnabled, with DisableOpacityConverter turning the
            // boolean into an opacity value.
            _submitButton.SetBinding(OpacityProperty, nameof(ViewModel.IsSaveEnabled), converter: new DisableOpacityConverter());
        }
    }
}
