/*
 * A page for picking an availability start date. A top row shows a fixed caption next to
 * SelectedDateText, a grouped list of DateTimeItemCell rows under StartDateGroupHeaderView headers
 * fills the middle, and a full-width Submit button bound to SaveCommand sits at the bottom. Data
 * comes from the constructor or from a saved State, and both routes call
 * StartDateViewModel.SetData with a start date, the available dates and the default availability
 * models. Initialize creates the controls, and the later layout, binding and style steps use them.
 */
using System;
using System.Collections.Generic;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Models.MyTime;
using NordaTia.Resources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Availability;
using Xamarin.Forms;

namespace NordaTia.Pages.Availability
{
    public class StartDatePage : BaseAvailabilityPage<StartDateViewModel, StartDatePage.State>
    {
        /// <summary>
        /// Snapshot written by SaveStateImpl and read by RestoreStateImpl; each property maps back
        /// to one SetData argument.
        /// </summary>
        public class State : AvailabilityPageState
        {
            public DateTime StartDate { get; set; }
            public IList<DefaultAvailabilityModel> Availabilities { get; set; }
            public IList<DateTime> AvailableDates { get; set; }
        }

        private ExtendedListView _listView;

        private StackLayout _availabilityBeginView;
        private ExtendedLabel _availabilityBeginLabel;
        private ExtendedLabel _selectedDateLabel;

        private ExtendedButton _submitButton;

        public StartDatePage()
        {
            
        }

        public StartDatePage(DateTime defaultStartDate, IList<DateTime> availableDates, IList<DefaultAvailabilityModel> defaultAvailabilityModels)
            : this()
        {
            // The argument order matches RestoreStateImpl: start date, available dates, then
            // availability models.
            ViewModel.SetData(defaultStartDate, availableDates, defaultAvailabilityModels);
        }

        protected override void Initialize()
        {
            base.Initialize();

            RootRelativeLayout.BackgroundColor = AppResources.Colors.Background.LightGray;

            // With grouping enabled, each element of Items is treated as a group, drawn with one
            // StartDateGroupHeaderView header and one DateTimeItemCell per entry; RowHeight -1
            // with HasUnevenRows lets those cells' own heights apply.
            _listView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(DateTimeItemCell)),
                RowHeight = -1,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = false,
                GroupHeaderTemplate = new DataTemplate(typeof(StartDateGroupHeaderView)),
                IsGroupingEnabled = true
            };

            AutomationProperties.SetIsInAccessibleTree(_listView, false);

            _availabilityBeginLabel = new ExtendedLabel
            {
                Text = Labels.AvailabilityBeginning,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            _selectedDateLabel = new ExtendedLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
            };

            // The caption label takes the free width through FillAndExpand, which pushes the
            // selected date label to the right end of this row.
            _availabilityBeginView = new StackLayout
            {
                BackgroundColor = Color.White,
                HeightRequest = AppResources.Constants.RowHeight,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16.DeviceValue(), 0),
                Spacing = 0,
                Children =
                {
                    _availabilityBeginLabel,
                    _selectedDateLabel
                }
            };

            _submitButton = new ExtendedButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Text = Labels.Submit,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets,
            };
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Items));
            _selectedDateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.SelectedDateText));

            _submitButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The rows are Auto, Star and Auto: the caption row and the button take their own
            // heights and the list fills what is left. Each child entry is view, column, row, so
            // all three share column 0.
            var mainLayout = new Grid
            {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Star
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    }
                },
                Children =
                {
                    { _availabilityBeginView, 0, 0 },
                    { _listView, 0, 1 },
                    { _submitButton, 0, 2 }
                }
            };

            Content = mainLayout;
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _availabilityBeginLabel.SetStyle(AppResources.Styles.Labels.Black15);
            _selectedDateLabel.SetStyle(AppResources.Styles.Labels.Black15);

            _submitButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
        }


        protected override void RestoreStateImpl(State state)
        {
            // Passes the saved values back in the constructor's argument order, so a restored page
            // is loaded the same way as a new one.
            ViewModel.SetData(state.StartDate, state.AvailableDates, state.Availabilities);
        }

        protected override State SaveStateImpl()
        {
            // SelectedDate is saved as StartDate, so after a restore the user's selection, not the
            // original default, is passed to SetData as the start date.
            return new State
            {
                Availabilities = ViewModel.Availabilities,
                StartDate = ViewModel.SelectedDate,
                AvailableDates = ViewModel.AvailableDates
            };
        }
    }
}
