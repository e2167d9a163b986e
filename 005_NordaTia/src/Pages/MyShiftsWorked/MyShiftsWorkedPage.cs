/*
 * Shows worked shifts as a grouped list with day header cells and pull to refresh, with a Review
 * All button in the list footer. The footer is sized so that the button sits at the bottom of the
 * list area when the items do not fill it. The first time each item appears, a cell is built from
 * its template and that cell's height is added to a running total. The footer then takes the list
 * height minus this total, but never less than the button height. Once it reaches the button
 * height the page counts as full and later appearances are ignored. A new Items value resets the
 * tally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common.Helpers;
using Common.UI.Converters;
using Common.UI.CustomControls;
using NordaTia.Views.MyShiftsWorked;
using Xamarin.Forms;
using AppResources = NordaTia.Resources.AppResources;
using Labels = NordaTia.Resources.Multilingual.Labels;

namespace NordaTia.Pages.MyShiftsWorked
{
    public class MyShiftsWorkedPage : BaseWeekPage<ViewModels.MyShiftsWorked.MyShiftsWorkedViewModel>
    {
        /// <summary>
        /// Mirrors ViewModel.Items on the page so that OnPropertyChanged can see when the list
        /// source is replaced.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindingHelper.Create<MyShiftsWorkedPage, object>(nameof(Items));

        protected override View ContentListView => _listView;

        public object Items
        {
            get => GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        ListView _listView;
        Button _reviewAllButton;
        Grid _footerGrid;
        /// <summary>
        /// Sum of the measured heights of the items counted so far.
        /// </summary>
        double _visibleItemsHeight;
        /// <summary>
        /// Set once the footer has shrunk to the button height; after that, items appearing no
        /// longer change the footer.
        /// </summary>
        bool _isPageFull;
        /// <summary>
        /// Items already measured, so that scrolling an item back into view does not add its height
        /// twice.
        /// </summary>
        List<object> _visibleItems;

        public override void Dispose()
        {
            base.Dispose();

            // Guards against Dispose running when Initialize has not created the list.
            if (_listView != null)
            {
                _listView.ItemAppearing -= OnItemAppearing;
                _listView.SizeChanged -= OnListViewSizeChanged;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            _visibleItems = new List<object>();

            _reviewAllButton = new ExtendedButton
            {
                Text = Labels.ReviewAll,
                Style = AppResources.Styles.Buttons.ButtonMainList,
                IsVisible = false
            };

            // The star row sits above the button and takes any extra footer height, which pushes
            // the button to the bottom of the footer.
            _footerGrid = new Grid
            {
                Padding = default,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    { _reviewAllButton, 0, 1 }
                }
            };

            // RowHeight -1 together with HasUnevenRows lets each row take its own height.
            _listView = new ExtendedListView(ListViewCachingStrategy.RecycleElement, false)
            {
                GroupHeaderTemplate = new DataTemplate(typeof(DayHeaderCell)),
                ItemTemplate = new DaySectionTemplateSelector(),
                RowHeight = -1,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                Footer = _footerGrid
            };

            _listView.ItemAppearing += OnItemAppearing;
            _listView.SizeChanged += OnListViewSizeChanged;
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            this.SetBinding(ItemsProperty, nameof(ViewModel.Items));
            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Items));
            _listView.SetBinding(ListView.RefreshCommandProperty, nameof(ViewModel.RefreshCommand));
            _listView.SetBinding(ListView.IsRefreshingProperty, nameof(ViewModel.IsRefreshing));

            // Shows the "no shifts worked" message based on Items, through IsEmptyConverter with
            // NotNull set.
            EmptyListLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.Items), converter: new IsEmptyConverter { NotNull = true });

            _reviewAllButton.SetBinding(Button.CommandProperty, nameof(ViewModel.ReviewAllCommand));
            _reviewAllButton.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.IsReviewAllButtonVisible));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsProperty.PropertyName)
            {
                // A new item source invalidates every measurement, so the tally restarts and the
                // footer collapses to zero until items appear again.
                _visibleItemsHeight = 0;
                _visibleItems.Clear();
                _isPageFull = false;
                _footerGrid.HeightRequest = 0;
            }
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (_isPageFull || _visibleItems.Contains(e.Item))
            {
                return;
            }

            // Builds a separate cell from the template chosen for this item only to read its
            // height; the cell actually shown is not used. This relies on ItemTemplate being the
            // DataTemplateSelector set in Initialize.
            var itemTemplate = _listView.ItemTemplate;
            var dataTemplate = (itemTemplate as DataTemplateSelector).SelectTemplate(e.Item, null);
            var cell = dataTemplate?.CreateContent() as Cell;

            // With no template, or content that is not a Cell, the item is not recorded, so it is
            // tried again the next time it appears.
            if (cell == default)
            {
                return;
            }

            _visibleItems.Add(e.Item);

            var height = cell.Height;

            // On iOS, the top and bottom padding of the cell's ContentView is added to the
            // measured height.
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                if (cell is BaseCell baseCell && baseCell.View is ContentView contentView)
                {
                    height += contentView.Padding.Top + contentView.Padding.Bottom;
                }
            }

            _visibleItemsHeight += height;

            UpdateFooterHeight();
        }

        void OnListViewSizeChanged(object sender, EventArgs e)
        {
            // Until at least one item has been counted, the footer stays at zero height when the
            // list is resized.
            if (_visibleItems.Any())
            {
                UpdateFooterHeight();
            }
        }

        void UpdateFooterHeight()
        {
            // Example: list 600, items 450, button 50 gives a footer of max(150, 50) = 150; items
            // 580 gives max(20, 50) = 50, so the button is pinned at its own height.
            _footerGrid.HeightRequest = Math.Max(_listView.Height - _visibleItemsHeight, _reviewAllButton.Height);
            // An exact comparison works here because Math.Max returned the button height itself
            // when it was the larger value.
            _isPageFull = _footerGrid.HeightRequest == _reviewAllButton.Height;
        }
    }
}
