/*
 * Builds the availability tab: a scrolling list of day headers, availability rows and spacer rows,
 * with a floating edit button laid over it. The list's header shows the default-availability
 * caption and its start date. Initialize creates the controls, BuildLayout arranges them, and
 * SetBindings ties them to AvailabilityTabViewModel. The view model supplies the items, refresh
 * state, scroll position, and the edit command and its visibility.
 */
using System;
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Views;
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyTime.Availability;
using Xamarin.Forms;
using static NordaTia.Resources.AppResources.Styles;

namespace NordaTia.Views.MyTime.Availability
{
    public class AvailabilityTabView : BaseView<AvailabilityTabViewModel>
    {
        ExtendedLabel _defaultAvailabilityLabel;
        ExtendedLabel _defaultAvailabilityDateLabel;
        ExtendedListView _listView;
        FloatingActionButton _editButton;

        public override void Initialize()
        {
            base.Initialize();
            _defaultAvailabilityLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = Labels.Black13
            };

            _defaultAvailabilityDateLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = Labels.Black17
            };

            // RowHeight -1 together with HasUnevenRows lets each cell's own Height decide its row
            // size, since the cells chosen by AvailabilityTemplateSelector set Height themselves.
            // The selector is in its default, non-edit mode here. The 60-unit BoxView footer adds
            // empty space after the last row.
            _listView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new AvailabilityTemplateSelector(),
                RowHeight = -1,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                IsScrollTopOnReload = true,
                Footer = new BoxView { HeightRequest = 60 }
            };

            _editButton = new FloatingActionButton
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("edit")
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // The header is a two-row grid with Auto heights, so when the date label is hidden its
            // row collapses and only the caption remains.
            _listView.Header = new Grid
            {
                Padding = 18.OnDevice(),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    { _defaultAvailabilityLabel, 0, 0 },
                    { _defaultAvailabilityDateLabel, 0, 1 }
                }
            };

            // Both children sit in the grid's single cell. The button, added second, is drawn over
            // the list, and its End options pin it to the bottom-right corner.
            Content = new Grid
            {
                BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
                Children =
                {
                    _listView,
                    _editButton
                }
            };
        }

        public override void SetBindings()
        {
            base.SetBindings();

            _defaultAvailabilityLabel.SetBinding(Label.TextProperty, nameof(AvailabilityTabViewModel.BeginningDateString));
            // The converter maps a null BeginningDate to null text instead of failing. Otherwise
            // the date appears in the current culture's short date format.
            _defaultAvailabilityDateLabel.SetBinding(Label.TextProperty, nameof(AvailabilityTabViewModel.BeginningDate), converter: new GenericValueConverter<DateTime?, string>(date => date?.ToShortDateString()));
            _defaultAvailabilityDateLabel.SetBinding(IsVisibleProperty, nameof(AvailabilityTabViewModel.BeginningDate), converter: new NotNullVisibilityConverter());

            // ItemsSource is bound through the Cell-typed ItemsView property, and each item is
            // turned into a cell by the template selector set in Initialize.
            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(AvailabilityTabViewModel.Items));
            _listView.SetBinding(ListView.RefreshCommandProperty, nameof(AvailabilityTabViewModel.RefreshCommand));
            _listView.SetBinding(ListView.IsRefreshingProperty, nameof(AvailabilityTabViewModel.IsRefreshing));
            _listView.SetBinding(ExtendedListView.ScrolledIndexPathProperty, nameof(AvailabilityTabViewModel.AvailabilityScrollPosition));
            _editButton.SetBinding(FloatingActionButton.CommandProperty, nameof(AvailabilityTabViewModel.EditAvailabilityCommand));
            _editButton.SetBinding(IsVisibleProperty, nameof(AvailabilityTabViewModel.IsEditButtonVisible));
        }
    }
}
