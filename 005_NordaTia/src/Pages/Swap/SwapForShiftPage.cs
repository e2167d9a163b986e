/*
 * Lists shifts available for swapping under a date range selector, with an optional location
 * header and a message when there are none. The DateRangeView is created before base
 * initialization, laid out at the top, and its view model is handed to the page's view model in
 * SetContext so the page can read the current date. The shift list fills the space under it, and a
 * no-shifts label overlays the list. SaveState and RestoreState carry the shift, employee data,
 * flags, action source and date so the page can be rebuilt, and PopulateData runs on every
 * appearance.
 */
using System;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using NordaTia.Models;
using NordaTia.Models.Shift;
using NordaTia.Resources;
using NordaTia.ViewModels.Swap;
using NordaTia.Views.Shared;
using NordaTia.Views.Swap;
using Xamarin.Forms;

namespace NordaTia.Pages.Swap
{
	public class SwapForShiftPage : BaseNavigationPage<SwapForShiftViewModel>,
		IRestorablePage<SwapForShiftPage.PageState>
	{
		#region Fields

		private DateRangeView _dateRangeView;
		private ShiftListView _listView;
		private ExtendedLabel _locationLabel;
		private ExtendedLabel _noShiftsLabel;

		private ContentView _locationContentView;

		#endregion

		public SwapForShiftPage() : base(true, false, false, true, false)
		{
		}

		/// <summary>
		/// RestoreState writes into ViewModel, so this relies on the view model existing once
		/// this() has run.
		/// </summary>
		public SwapForShiftPage(PageState state) : this()
		{
			RestoreState(state);
		}

		public PageState SaveState()
		{
			// Date is read from DateRangeViewModel.CurrentDate, while RestoreState writes it into
			// ViewModel.Date.
			return new PageState
			{
				MyShift = ViewModel.MyShift,
				EmployeeId = ViewModel.EmployeeId,
				EmployeeName = ViewModel.EmployeeName,
				Date = ViewModel.DateRangeViewModel.CurrentDate,
				IsEmployeeNameHighlighted = ViewModel.IsEmployeeNameHighlighted,
				IsNeedSkipPrevPage = ViewModel.IsNeedSkipPrevPage,
				ActionSource = ViewModel.ActionSource
			};
		}

		public void RestoreState(PageState state)
		{
			ViewModel.MyShift = state.MyShift;
			ViewModel.EmployeeId = state.EmployeeId;
			ViewModel.EmployeeName = state.EmployeeName;
			ViewModel.Date = state.Date;
			ViewModel.IsEmployeeNameHighlighted = state.IsEmployeeNameHighlighted;
			ViewModel.IsNeedSkipPrevPage = state.IsNeedSkipPrevPage;
			ViewModel.ActionSource = state.ActionSource;
		}

		protected override void Initialize()
		{
			// The date view is added to Subviews before base.Initialize, so base initialization
			// already sees it in Subviews.
			_dateRangeView = new DateRangeView();

			Subviews.Add(_dateRangeView);

			base.Initialize();

			_locationLabel = new ExtendedLabel
			{
				AutomationId = $"{GetType().Name}__locationLabel"
			};

			// The header starts hidden and is shown only through the IsLocationHeaderVisible
			// binding.
			_locationContentView = new ContentView
			{
				Content = _locationLabel,
				Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
				IsVisible = false
			};

			_listView = new ShiftListView()
			{
				GroupHeaderTemplate = new ShiftListView.ShiftGroupDataTemplateSelector(),
				ItemTemplate = new ShiftListView.ShiftDataTemplateSelector<SwapShiftItemCell, SwapShiftItemViewModel>(),
				IsPullToRefreshEnabled = true,
				Footer = AppResources.SafeAreaResources.ListFooterView,
				AutomationId = $"{GetType().Name}__listView"
			};

			_noShiftsLabel = new ExtendedLabel
			{
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Text = NordaTia.Resources.Multilingual.Labels.NoScheduledShifts,
				IsVisible = false,
				AutomationId = $"{GetType().Name}__noShiftsLabel"
			};
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();
			// Only width is constrained, so the date view keeps its own requested height at the
			// top.
			RootRelativeLayout.Children.Add(
				_dateRangeView,
				widthConstraint: Constraint.RelativeToParent(p => p.Width)
			);
			// The body begins at the date view's height and takes the remaining height; with a 700
			// parent and a 100 date view it sits at y 100 with height 600.
			RootRelativeLayout.Children.Add(
				new StackLayout
				{
					BackgroundColor = Color.White,
					Children =
					{
						_locationContentView,
						_listView
					}
				}, yConstraint: Constraint.RelativeToView(_dateRangeView, (parent, sibling) => sibling.Height),
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToView(_dateRangeView,
					(parent, sibling) => parent.Height - _dateRangeView.Height)
			);

			// Added last so it draws over the list, 40 below the date view's bottom; a bottom at
			// 100 places it at y 140.
			RootRelativeLayout.Children.Add(
				_noShiftsLabel,
				yConstraint: Constraint.RelativeToView(_dateRangeView, (parent, subling) => subling.Bounds.Bottom + 40),
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width)
			);
		}

		protected override void ApplyStyles()
		{
			base.ApplyStyles();

			_locationLabel.SetStyle(AppResources.Styles.LocationLabelStyle);
			_noShiftsLabel.SetStyle(AppResources.Styles.NoEmployeeLabelStyle);
		}

		protected override void AddBindings()
		{
			base.AddBindings();
			// Visibility of the header and the no-shifts label is driven entirely by the view
			// model flags bound here.
			_locationContentView.SetBinding(IsVisibleProperty, nameof(SwapForShiftViewModel.IsLocationHeaderVisible));
			_locationLabel.SetBinding(Label.TextProperty, nameof(SwapForShiftViewModel.LocationName));
			_listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(SwapForShiftViewModel.Items));
			_listView.SetBinding(ListView.IsRefreshingProperty, nameof(SwapForShiftViewModel.IsRefreshing));
			_listView.SetBinding(ListView.RefreshCommandProperty, nameof(SwapForShiftViewModel.RefreshCommand));
			_noShiftsLabel.SetBinding(IsVisibleProperty, nameof(SwapForShiftViewModel.IsNoShiftsVisible));
		}

		protected override void SetContext()
		{
			base.SetContext();
			// Gives the page view model the date view's own view model, which SaveState later
			// reads for the current date.
			ViewModel.DateRangeViewModel = _dateRangeView.ViewModel;
		}

		protected override void RemoveBindings()
		{
			// Bindings are removed in reverse order of AddBindings, then the base removes its own.
			_noShiftsLabel.RemoveBinding(IsVisibleProperty);
			_listView.RemoveBinding(ListView.RefreshCommandProperty);
			_listView.RemoveBinding(ListView.IsRefreshingProperty);
			_listView.RemoveBinding(ItemsView<Cell>.ItemsSourceProperty);
			_locationLabel.RemoveBinding(Label.TextProperty);
			_locationContentView.RemoveBinding(IsVisibleProperty);

			base.RemoveBindings();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Reloads shifts on every appearance, including returns from other pages.
			ViewModel.PopulateData();
		}

		/// <summary>
		/// ActionSource is stored through the BaseActionCallerState base type.
		/// </summary>
		public class PageState : BaseActionCallerState
		{
			public ScheduleShiftModel MyShift { get; set; }
			public long EmployeeId { get; set; }
			public string EmployeeName { get; set; }
			public bool IsEmployeeNameHighlighted { get; set; }
			public bool IsNeedSkipPrevPage { get; set; }
			/// <summary>
			/// Defaults to today when a state is built without a date.
			/// </summary>
			public DateTime Date { get; set; } = DateTime.Today;
		}
	}
}
