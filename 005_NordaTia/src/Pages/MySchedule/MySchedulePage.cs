/*
 * Shows a schedule of shifts for a date range: a header with the date range, total hours and an
 * optional location, then a pull-to-refresh shift list, then a footer with the last refresh time.
 * The date range view's own view model is given to the page's view model in SetContext, and
 * SaveState reads the current date back through it. A restore brings back only that date, and
 * PopulateData reloads the shifts each time the page appears. Controls are positioned in a
 * RelativeLayout, so the list's height is worked out from the header and footer sizes.
 */
using System;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using Common.Infrastructure.PageRestore.Interfaces;
using NordaTia.CustomControls;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MySchedule;
using NordaTia.Views.MySchedule;
using NordaTia.Views.Shared;
using Xamarin.Forms;
using AppResources = Common.Resources.AppResources;
using AppColors = NordaTia.Resources.AppResources.Colors.AppColors;
using Styles = NordaTia.Resources.AppResources.Styles;

namespace NordaTia.Pages.MySchedule
{
    public class MySchedulePage : BaseDetailPage<MyScheduleViewModel>, IRestorablePage<MySchedulePage.State>
    {
        private const int FooterDefaultSize = 30;

        private StackLayout _headerLayout;
        private ExtendedLabel _totalHoursLabel;
        private ExtendedLabel _locationLabel;
        private ExtendedLabel _noShiftsLabel;
        private ExtendedLabel _refreshedAtLabel;

        private ContentView _locationContentView;

        private ShiftListView _listView;

        private DateRangeView _dateRangeView;

        /// <summary>
        /// Footer height is the fixed 30 plus half the bottom safe-area inset, for example 30 + 34
        /// / 2 = 47 when the bottom inset is 34.
        /// </summary>
        private double _footerSize => FooterDefaultSize + SafeArea.Bottom / 2;

        public MySchedulePage()
        {
            // Starts on today's date, and RestoreState may replace it afterwards.
            ViewModel.Date = DateTime.Today;
        }

        public State SaveState()
        {
            return new State
            {
                CurrentDate = ViewModel.DateRangeViewModel.CurrentDate
            };
        }

        public void RestoreState(State state)
        {
            // A default DateTime means no date was saved, so the page keeps its start-up date of
            // today instead.
            if (state.CurrentDate != default)
            {
                ViewModel.Date = state.CurrentDate;
            }
        }

        protected override void Initialize()
        {
            // The date range view is created and added to Subviews before base.Initialize runs,
            // and SetContext later reads its ViewModel.
            _dateRangeView = new DateRangeView
            {
                AutomationId = GetType().Name + "__dateRangeView"
            };

            Subviews.Add(_dateRangeView);

            base.Initialize();

            _totalHoursLabel = new ExtendedLabel
            {
                AutomationId = GetType().Name + "__totalHoursLabel",
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            _locationLabel = new ExtendedLabel
            {
                AutomationId = GetType().Name + "__locationLabel"
            };

            _noShiftsLabel = new ExtendedLabel
            {
                IsVisible = false,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = Labels.NoScheduledShifts,
                AutomationId = GetType().Name + "__noShiftsLabel",
            };

            // The location label sits in a padded ContentView, and the visibility binding goes on
            // this wrapper so the padding is hidden along with the label.
            _locationContentView = new ContentView
            {
                Content = _locationLabel,
                IsVisible = false,
                Padding = new Thickness(AppResources.Constants.HorizontalPadding, 0)
            };

            _headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    _dateRangeView,
                    _totalHoursLabel,
                    _locationContentView
                },
                Padding = new Thickness(0, 0, 0, 10)
            };

            _listView = new ShiftListView
            {
                ItemTemplate = new ShiftListView.ShiftDataTemplateSelector<ShiftItemCell, ShiftItemViewModel>(),
                GroupHeaderTemplate = new ShiftListView.ShiftGroupDataTemplateSelector(),
                IsPullToRefreshEnabled = true,
                AutomationId = GetType().Name + "__listView"
            };

            _refreshedAtLabel = new ExtendedLabel
            {
                AutomationId = GetType().Name + "__refreshedAtLabel",
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness
                {
                    Top = 10
                }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // No X or Y constraint is given, so the header sits at the top-left corner and
            // stretches to the parent's full width.
            RootRelativeLayout.Children.Add(_headerLayout, null, null, Constraint.RelativeToParent(p => p.Width));

            // The "no shifts" message goes 40 units below the header's bottom edge and is drawn
            // over the area the list uses.
            RootRelativeLayout.Children.Add(
                _noShiftsLabel,
                null,
                Constraint.RelativeToView(_headerLayout, (parent, subling) => subling.Bounds.Bottom + 40),
                Constraint.RelativeToParent(parent => parent.Width));

            // The list starts right under the header and takes the rest of the height above the
            // footer, for example with a parent height of 800, a header of 60 and a footer of 47
            // it runs from Y 60 with height 800 - 60 - 47 = 693.
            RootRelativeLayout.Children.Add(
                _listView,
                null,
                Constraint.RelativeToView(_headerLayout, (parent, sibling) => sibling.Height),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToView(_headerLayout, (parent, sibling) => parent.Height - sibling.Height - _footerSize));

            // The footer fills the last _footerSize units of the parent, for example from Y 753 to
            // 800 in the case above, and holds the refreshed-at label aligned right.
            RootRelativeLayout.Children.Add(
                new ContentView
                {
                    BackgroundColor = AppColors.AdditionalGray,
                    Padding = new Thickness
                    {
                        Right = AppResources.Constants.HorizontalPadding,
                    },
                    Content = _refreshedAtLabel
                },
                null,
                Constraint.RelativeToParent(parent => parent.Height - _footerSize),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => _footerSize));
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _totalHoursLabel.SetStyle(Styles.TotalHoursLabelStyle);
            _locationLabel.SetStyle(Styles.LocationLabelStyle);
            _noShiftsLabel.SetStyle(Styles.NoEmployeeLabelStyle);
            _refreshedAtLabel.SetStyle(Styles.RefreshAtLabelStyle);
        }

        protected override void SetContext()
        {
            base.SetContext();
            // Links the two view models, so the page's view model can read the date the user
            // picked in the header and SaveState can save it.
            ViewModel.DateRangeViewModel = _dateRangeView.ViewModel;
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _totalHoursLabel.SetBinding(Label.TextProperty, nameof(ViewModel.TotalHours));
            _locationContentView.SetBinding(IsVisibleProperty, nameof(ViewModel.IsLocationHeaderVisible));
            _locationLabel.SetBinding(Label.TextProperty, nameof(ViewModel.LocationName));

            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Items));

            // Whether the "no shifts" message shows is worked out from the Items collection
            // through IsEmptyConverter.
            _noShiftsLabel.SetBinding(
                IsVisibleProperty,
                nameof(ViewModel.Items),
                converter: new IsEmptyConverter { NotNull = true });

            // Pull-to-refresh runs RefreshCommand, and the spinner follows the view model's
            // IsRefreshing flag.
            _listView.SetBinding(ListView.IsRefreshingProperty, nameof(ViewModel.IsRefreshing));
            _listView.SetBinding(ListView.RefreshCommandProperty, nameof(ViewModel.RefreshCommand));

            _refreshedAtLabel.SetBinding(Label.TextProperty, nameof(ViewModel.RefreshedAtTime));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.PopulateData();
        }

        /// <summary>
        /// The restorable state holds only the selected date, and its default value tells
        /// RestoreState to leave the date unchanged.
        /// </summary>
        public class State
        {
            public DateTime CurrentDate { get; set; }
        }
    }
}
