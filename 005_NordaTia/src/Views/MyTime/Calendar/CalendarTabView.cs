/*
 * Builds a calendar tab with a date selector, a month grid, a drag strip under it and a list of
 * the selected day's events. Dragging the strip or scrolling the month upward collapses the month,
 * slides the selector and ViewToHide off the top, and shows the month name in the page title. The
 * collapse flag lives on CalendarViewModel.IsCollapsed, so Initialize can reapply it without
 * animation. On iOS the whole layout sits in a scroll view inside a refresh view. On Android only
 * the month is wrapped, and pull-to-refresh moves to the event list while the month is collapsed.
 * Initialize must create the controls before BuildLayout and SetBindings use them.
 */
using System;
using Common.Infrastructure.Extensions;
using NordaTia.CustomControls;
using NordaTia.Effects;
using NordaTia.ViewModels.Calendar;
using NordaTia.Views.Calendar;
using Xamarin.Forms;
using Common.UI.Converters;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Views;
using Common.Infrastructure.PageRestore.Interfaces;
using NordaTia.ViewModels.MyTime.Calendar;
using Common.Infrastructure.PageRestore;

namespace NordaTia.Views.MyTime.Calendar
{
    public class CalendarTabView : BaseView<CalendarTabViewModel>, IRestorablePage<CalendarTabView.State>
    {
        /// <summary>
        /// Smallest upward scroll offset, in points, that turns a scroll on the expanded month into
        /// a collapse.
        /// </summary>
        private const int ScrollThresholdToCollapse = 15;
        /// <summary>
        /// Extra height the drag view extends below the month view, giving the grab area under the
        /// grid.
        /// </summary>
        private static double DRAG_VIEW_HEIGHT = DeviceExtensions.DeviceValue(30);
        /// <summary>
        /// Part of the date selector that stays visible when collapsed, since collapse pulls it up
        /// by HEIGHT minus this offset.
        /// </summary>
        private static double WEEK_HEADER_OFFSET = DeviceExtensions.DeviceValue(20);

        public class State
        {
            public DateTime SelectedDate { get; set; }
            public bool IsCollapsed { get; set; }

        }
        
        private DateSelector _dateSelector;
        private CalendarMonthView _calendarMonthView;
        private CalendarDragView _calendarDragView;
        private Label _listHeaderLabel;
        private ExtendedListView _dayEventsListView;
        private FloatingActionButton _addButton;
        private RefreshView _refreshView;

        /// <summary>
        /// Month view height when a pan starts; each update adds the pan's total offset to it.
        /// </summary>
        private double _swipeStartingHeight;
        /// <summary>
        /// Last non-zero vertical pan offset; completion reads it because that branch runs only
        /// when the event reports no vertical offset.
        /// </summary>
        private double _swipeDelta;
        private PanGestureRecognizer _panGestureRecognizer;

        /// <summary>
        /// Static, so one lock serialises pan handling for every instance of this view.
        /// </summary>
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// Receives the title text: the selected month when collapsed, the localized MyTime label
        /// otherwise.
        /// </summary>
        public Action<string> SetPageTitleAction { get; internal set; }
        public View ViewToHide { get; internal set; }

        /// <summary>
        /// Creates the controls and picks the refresh wrapper per platform, then applies any saved
        /// collapse state. If the flag is already set, ViewToHide must be assigned before this
        /// runs, because RestoreCollapseState sets its margin.
        /// </summary>
        public override void Initialize()
        {
            _calendarMonthView = new CalendarMonthView();         
            
            
            
            _calendarDragView = new CalendarDragView { BackgroundColor = Color.White };
            _panGestureRecognizer = new PanGestureRecognizer();
            _panGestureRecognizer.PanUpdated += PanUpdated;
            _calendarDragView.GestureRecognizers.Add(_panGestureRecognizer);

            Subviews.Add(_calendarMonthView);

            base.Initialize();

            _dateSelector = new DateSelector()
            {
                BackgroundColor = Color.White
            };
            _listHeaderLabel = new ExtendedLabel
            {
                HeightRequest = DeviceExtensions.DeviceValue(25),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness
                {
                    Top = DeviceExtensions.DeviceValue(10)
                },
                Style = AppResources.Styles.Labels.Black12Bold
            };
            _dayEventsListView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                ItemTemplate = new CalendarDetailsTemplateSelector(),
                RowHeight = -1,
                HasUnevenRows = true,
                IsScrollTopOnReload = true,
                Header = _listHeaderLabel,
                Footer = new BoxView
                {
                    HeightRequest = 60
                }
            };

            _addButton = new FloatingActionButton
            {
                Source = ImageSource.FromFile("add")
            };

            // On iOS the refresh view gets its content later in BuildLayout; elsewhere it wraps
            // the month view in the collapsing scroll view now.
            if (Device.RuntimePlatform == Device.iOS)
            {
                _refreshView = new RefreshView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

            }
            else
            {
                _refreshView = new RefreshView
                {
                    Content = WrapInCollapsingLayout(_calendarMonthView)
                };
            }




            // Runs last because it touches the selector, drag view and refresh view created above.
            RestoreCollapseState();
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            var container = new RelativeLayout();
            container.Children.Add(_dateSelector,
                widthConstraint: Constraint.RelativeToParent(p => p.Width));
            // The drag view starts at the selector's bottom and is as tall as the month (or its
            // wrapper) plus DRAG_VIEW_HEIGHT. The month is added after it and sits on top, so only
            // the bottom strip is exposed for panning.
            container.Children.Add(_calendarDragView,
                yConstraint: Constraint.RelativeToView(_dateSelector, (p, v) => v.Bounds.Bottom),
                widthConstraint: Constraint.RelativeToParent((parent) => parent.Width),
                heightConstraint: Constraint.RelativeToView(DeviceExtensions.OnPlatform<View>(_calendarMonthView, _refreshView, null), (p, v) => v.Bounds.Height + v.Margin.Top + DRAG_VIEW_HEIGHT));
            // Platform-chosen month host: the month view itself, or on Android the refresh view
            // wrapping it.
            container.Children.Add(DeviceExtensions.OnPlatform<View>(_calendarMonthView, _refreshView, null),
                widthConstraint: Constraint.RelativeToParent((parent) => parent.Width),
                yConstraint: Constraint.RelativeToView(_dateSelector, (p, v) => v.Bounds.Bottom));

            // The list starts where the drag view ends and takes all remaining parent height, so
            // it grows and shrinks as the month collapses or expands.
            container.Children.Add(_dayEventsListView,
                widthConstraint: Constraint.RelativeToParent((parent) => parent.Width),
                yConstraint: Constraint.RelativeToView(_calendarDragView, (parent, view) => view.Bounds.Bottom),
                heightConstraint: Constraint.RelativeToView(_calendarDragView, (parent, view) => parent.Height - view.Bounds.Bottom));
            
            // A square button two sizes wide, pinned to the list's bottom-right corner.
            container.Children.Add(_addButton,
                xConstraint: Constraint.RelativeToView(_dayEventsListView, (p, v) => v.Bounds.Right - 2 * FloatingActionButton.Size),
                yConstraint: Constraint.RelativeToView(_dayEventsListView, (p, v) => v.Bounds.Bottom - 2 * FloatingActionButton.Size),
                widthConstraint: Constraint.Constant(2 * FloatingActionButton.Size),
                heightConstraint: Constraint.Constant(2 * FloatingActionButton.Size));

            if (Device.RuntimePlatform == Device.iOS)
            {
                // The bottom safe-area margin here is cancelled by the negative margin set on the
                // refresh view below.
                var scrollView = new ScrollView
                {

                    Margin = new Thickness(0, 0, 0, AppResources.SafeAreaResources.SafeArea.Bottom),
                    BackgroundColor = AppResources.Colors.Background.LightGray,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = container
                };

                // Scrolling is turned into a collapse gesture: the offset snaps back to zero at
                // once, and only an offset above the threshold on an expanded month collapses it.
                scrollView.Scrolled += async (sender, e) =>
                {
                    if (e.ScrollY > 0)
                    {
                        await scrollView.ScrollToAsync(0, 0, false).ConfigureAwait(true);

                        if (!CalendarViewModel.IsCollapsed && e.ScrollY > ScrollThresholdToCollapse)
                        {
                            ExpandCollapseAnimated(true);
                        }
                    }

                };

                _refreshView.Margin = new Thickness(0, 0, 0, -AppResources.SafeAreaResources.SafeArea.Bottom);
                _refreshView.Content = scrollView;
                Content = _refreshView;
            }
            else
            {
                Content = container;
            }

        }

        public override void SetBindings()
        {
            base.SetBindings();

            _dateSelector.SetBinding(DateSelector.DateProperty, nameof(CalendarTabViewModel.SelectedDate));

            _calendarMonthView.SetBinding(CalendarMonthView.CalendarViewModelProperty, nameof(CalendarTabViewModel.CurrentMonthViewModel));
            _calendarMonthView.SetBinding(CalendarMonthView.SelectedDayModelProperty, nameof(CalendarTabViewModel.SelectedDay));
            // Two-way: the view model raises the flag on return from the filter page, the month
            // view recolours its days and clears it again.
            _calendarMonthView.SetBinding(CalendarMonthView.IsFilterUpdateRequiredProperty, nameof(CalendarTabViewModel.IsFilterUpdated), BindingMode.TwoWay);

            // The list's context becomes the selected day's model, so the following list paths
            // resolve against that model, not the tab model.
            _dayEventsListView.SetBinding(BindingContextProperty, nameof(CalendarTabViewModel.SelectedDayViewModel));
            _dayEventsListView.SetBinding(ListView.ItemsSourceProperty, nameof(DayEventsListViewModel.Items));
            _dayEventsListView.SetBinding(ExtendedListView.ScrolledIndexPathProperty, nameof(DayEventsListViewModel.IndexPathModel));

            // A null date leaves the header text null instead of failing the format.
            _listHeaderLabel.SetBinding(Label.TextProperty, 
                nameof(CalendarDayViewModel.Date),
                converter: new GenericValueConverter<DateTime?, string>(date => date == null ? null : date.Value.ToString("MMMM d, yyyy")));

            _addButton.SetBinding(FloatingActionButton.CommandProperty, nameof(CalendarTabViewModel.ChooseActionCommand));
            _addButton.SetBinding(IsVisibleProperty, nameof(CalendarTabViewModel.IsAddButtonVisible));

            _refreshView.SetBinding(RefreshView.CommandProperty, nameof(CalendarTabViewModel.RefreshCommand));
            // The first action binds the refresh spinner to the iOS wrapper; the other gives the
            // list its own refresh command for the Android collapsed state.
            DeviceExtensions.OnPlatform(() => _refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(CalendarTabViewModel.IsRefreshing)), () => _dayEventsListView.SetBinding(ListView.RefreshCommandProperty, nameof(CalendarTabViewModel.RefreshCommand)));
        }

        public State SaveState()
        {
            return new State();
        }

        public void RestoreState(State state)
        {
        }

        /// <summary>
        /// Puts the month in a vertical scroll view and uses upward scrolls on it to collapse the
        /// month. While expanded, the viewport is kept 16 points shorter than the content. A
        /// 400-point month gives a height request of 384, against 415 of content plus padding, so a
        /// flick yields a scroll offset. When collapsed, -1 clears the request.
        /// </summary>
        private Layout WrapInCollapsingLayout(Layout content)
        {

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Padding = new Thickness()
                {
                    Bottom = 15
                }
            };

            scrollView.Effects.Add(new OverScrollDisabledEffect());

            scrollView.Content = content;

            content.LayoutChanged += (sender, args) =>
            {
                scrollView.HeightRequest = CalendarViewModel.IsCollapsed
                    ? -1
                    : content.Height- 15- 1;
            };

            // The offset is reset to zero without animation so the month never visibly scrolls;
            // reaching the threshold while expanded triggers the collapse.
            scrollView.Scrolled += async (sender, args) =>
            {
                if (args.ScrollY > 0)
                {
                    await scrollView.ScrollToAsync(0, 0, false).ConfigureAwait(true);

                    if (!CalendarViewModel.IsCollapsed && args.ScrollY >= ScrollThresholdToCollapse)
                    {
                        ExpandCollapseAnimated(true);
                    }
                }
            };

            return scrollView;
        }

        /// <summary>
        /// Jumps straight to the collapsed end values that ExpandCollapseAnimated animates towards,
        /// then aligns the refresh handlers with the flag.
        /// </summary>
        private void RestoreCollapseState()
        {
            if (CalendarViewModel.IsCollapsed)
            {
                ViewToHide.Margin = new Thickness(0, -DateSelector.HEIGHT, 0, 0);
                _dateSelector.Padding = new Thickness(0, -(DateSelector.HEIGHT - WEEK_HEADER_OFFSET), 0, 0);
                _dateSelector.Opacity = 0;

                _calendarDragView.IsCollapsed = true;
                SetPageTitle(true);
            }

            UpdatePullToRefreshProperties();
        }

        private void SetPageTitle(bool isCollapsed)
        {
            var title = isCollapsed ? CalendarViewModel.SelectedDate.ToString("MMMM yyyy") : NordaTia.Resources.Multilingual.Labels.MyTime;
            SetPageTitleAction?.Invoke(title);
        }

        /// <summary>
        /// Resizes the month live while the strip is dragged, then settles on collapsed or expanded
        /// at the end. From a 300-point month, a pan of -45.6 gives 300 + (-45) = 255 after the int
        /// cast. ValidateHeight limits that value, and MonthMargin becomes it minus
        /// EstimatedHeight.
        /// </summary>
        private void PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            lock (_syncRoot)
            {
                if (e.StatusType == GestureStatus.Started)
                {
                    _swipeStartingHeight = _calendarMonthView.Height;

                    // ViewToHide is disabled during the drag and re-enabled when the gesture
                    // completes or is cancelled.
                    ViewToHide.IsEnabled = false;
                }

                if (Math.Abs(e.TotalY) > 0)
                {
                    var height = _calendarMonthView.ValidateHeight(_swipeStartingHeight + (int) e.TotalY);
                    _calendarMonthView.MonthMargin = height -
                                                     _calendarMonthView.EstimatedHeight;
                    _swipeDelta = e.TotalY;
                }
                else if (e.StatusType == GestureStatus.Completed || e.StatusType == GestureStatus.Canceled)
                {
                    ViewToHide.IsEnabled = true;

                    // Needs more than one row height of travel to change state: a collapsed month
                    // expands only after a drag down of more than ROW_HEIGHT, and an expanded one
                    // collapses only after a drag up of more than ROW_HEIGHT.
                    if (CalendarViewModel.IsCollapsed)
                    {
                        ExpandCollapseAnimated(_swipeDelta < CalendarMonthView.ROW_HEIGHT);
                    }
                    else
                    {
                        ExpandCollapseAnimated(_swipeDelta < -CalendarMonthView.ROW_HEIGHT);
                    }
                }
            }
        }

        /// <summary>
        /// Animates from the current padding and margins, read as absolute values cut to whole
        /// numbers, to the target state over 250 ms. The drag view's flag flips only in the second
        /// half of the timeline.
        /// </summary>
        private void ExpandCollapseAnimated(bool shouldCollapse)
        {
            double initialDatePadding = (int)Math.Abs(_dateSelector.Padding.Top);
            double initialViewMargin = (int)Math.Abs(ViewToHide.Margin.Top);
            double newMonthHeight;
            double newDatePadding;
            double newViewMargin;

            if (shouldCollapse)
            {
                newMonthHeight = CalendarMonthView.MONTH_VIEW_MIN_HEIGHT;
                newDatePadding = DateSelector.HEIGHT - WEEK_HEADER_OFFSET;
                newViewMargin = DateSelector.HEIGHT;
            }
            else
            {
                newMonthHeight = _calendarMonthView.EstimatedHeight;
                newDatePadding = 0;
                newViewMargin = 0;
            }

            // The target height goes through the same ValidateHeight used while panning, so the
            // animation ends within the limits a drag can reach.
            newMonthHeight = _calendarMonthView.ValidateHeight(newMonthHeight);

            var initialMonthMargin = _calendarMonthView.MonthMargin;

            new Animation(v =>
                {
                    _dateSelector.Padding = new Thickness(0, -v, 0, 0);
                }, initialDatePadding, newDatePadding, Easing.SinOut)
                .WithConcurrent(new Animation(v =>
                {
                    _dateSelector.Opacity = v;
                }, _dateSelector.Opacity, shouldCollapse ? 0 : 1, Easing.SinOut))
                .WithConcurrent(new Animation(v => _calendarMonthView.MonthMargin = v,
                initialMonthMargin, newMonthHeight - _calendarMonthView.EstimatedHeight,
                Easing.SinOut))
                .WithConcurrent(new Animation(v => ViewToHide.Margin = new Thickness(0, -v, 0, 0),
                    initialViewMargin, newViewMargin, Easing.SinOut))
                .WithConcurrent(new Animation(v => _calendarDragView.IsCollapsed = shouldCollapse,
                    0, 1), 0.5, 1)
                .Commit(this, "calendar", length: 250);

            // The title and the collapse flag change at once, before the animation finishes.
            SetPageTitle(shouldCollapse);
            CalendarViewModel.IsCollapsed = shouldCollapse;

            UpdatePullToRefreshProperties();
        }

        /// <summary>
        /// On Android only one of the list and the month's refresh view handles pull-to-refresh at
        /// a time. The IsRefreshing binding moves to whichever one is active, so the spinner shows
        /// on the control the user pulled.
        /// </summary>
        private void UpdatePullToRefreshProperties()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                _dayEventsListView.IsPullToRefreshEnabled = CalendarViewModel.IsCollapsed;
                _refreshView.IsEnabled = !CalendarViewModel.IsCollapsed;

                if (CalendarViewModel.IsCollapsed)
                {
                    _dayEventsListView.SetBinding(ListView.IsRefreshingProperty, nameof(CalendarTabViewModel.IsRefreshing));
                    _refreshView.RemoveBinding(RefreshView.IsRefreshingProperty);
                }
                else
                {
                    _refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(CalendarTabViewModel.IsRefreshing));
                    _dayEventsListView.RemoveBinding(ListView.IsRefreshingProperty);
                }
            }
        }
    }
}
