/*
 * Builds a shared page for browsing data one week at a time: a date range selector at the top, an
 * optional centred header, a list area supplied by a subclass that shares its space with an
 * empty-list message, and a bottom bar showing when data was last refreshed. The date range view
 * is added to Subviews before base initialization. SetContext then gives its view model to the
 * page view model and starts it at today, with PopulateData as the callback. Saving and restoring
 * the page keeps only the current date. BuildLayout and SetBindings read fields created in
 * Initialize, so they must run after it.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Converters;
using NordaTia.ViewModels.MyShiftsWorked;
using NordaTia.Views.MyShiftsWorked;
using NordaTia.Views.Shared;
using Xamarin.Forms;
using AppResources = NordaTia.Resources.AppResources;
using Labels = NordaTia.Resources.Multilingual.Labels;
using Common.Infrastructure.PageRestore.Interfaces;
using System;

namespace NordaTia.Pages.MyShiftsWorked
{
    /// <summary>
    /// TViewModel must derive from BaseWeekViewModel and have a parameterless constructor; the page
    /// restores itself through its own nested State type.
    /// </summary>
    public abstract class BaseWeekPage<TViewModel> : BaseDetailPage<TViewModel>, IRestorablePage<BaseWeekPage<TViewModel>.State>
        where TViewModel : BaseWeekViewModel, new()
    {
        /// <summary>
        /// Saved snapshot of the page, holding only the date the range selector was showing.
        /// </summary>
        public class State
        {
            public DateTime CurrentDate { get; set; }
        }

        protected ExtendedLabel EmptyListLabel;
        protected Label HeaderLabel;

        DateRangeView _dateRangeView;
        Label _refreshedAtLabel;

        /// <summary>
        /// Subclasses supply the list; it goes into grid row 2 together with EmptyListLabel, so the
        /// two overlap and their visibility bindings decide which one is seen.
        /// </summary>
        protected abstract View ContentListView { get; }

        #region IRestorablePage

        public State SaveState()
        {
            return new State
            {
                CurrentDate = ViewModel.DateRangeViewModel.CurrentDate
            };
        }

        public void RestoreState(State state)
        {
            // A default DateTime means no date was saved, so the range keeps the today value set
            // in SetContext.
            if (state.CurrentDate != default)
            {
                // Initialize receives PopulateData again, so the restored date loads its data in
                // the same way as the initial today date.
                ViewModel.DateRangeViewModel.Initialize(state.CurrentDate, ViewModel.PopulateData);
            }
        }


        #endregion
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }

        #region Lifecycle

        protected override void Initialize()
        {
            // Created and added to Subviews before base.Initialize() runs, so it is already in
            // that collection during base initialization.
            _dateRangeView = new DateRangeView();
            Subviews.Add(_dateRangeView);

            base.Initialize();

            HeaderLabel = new ExtendedLabel
            {
                Margin = new Thickness { Bottom = 14.DeviceValue() },
                Style = AppResources.Styles.Labels.ListItemSubTitle,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            EmptyListLabel = new ExtendedLabel
            {
                Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 60.DeviceValue()),
                Style = AppResources.Styles.Labels.EmptyList,
                Text = Labels.NoShiftsWorked,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            _refreshedAtLabel = new ExtendedLabel
            {
                Margin = new Thickness { Bottom = SafeArea.Bottom / 2 },
                HorizontalTextAlignment = TextAlignment.End,
                Style = AppResources.Styles.Labels.Small
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            var container = RootRelativeLayout.Children;
            // Rows: date range (auto), header (auto), list or empty message (star, takes the
            // remaining height), refresh bar (auto).
            var mainGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = {
                    { _dateRangeView, 0, 0 },
                    { HeaderLabel, 0, 1 },
                    { EmptyListLabel, 0, 2 },
                    { ContentListView, 0, 2 },
                    {
                        new ContentView
                        {
                            BackgroundColor = AppResources.Colors.Background.BottomStatusBar,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 4.DeviceValue()),
                            Content = _refreshedAtLabel
                        }, 0, 3
                     }
                }
            };

            // Null x and y constraints leave the grid at the origin, and it is sized to the full
            // width and height of the root layout.
            container.Add(mainGrid, null, null, Constraint.RelativeToParent(p => p.Width), Constraint.RelativeToParent(p => p.Height));
        }

        protected override void SetContext()
        {
            base.SetContext();
            // The page view model and the date range view share one view model instance, so a date
            // picked in the view is what ViewModel reads.
            ViewModel.DateRangeViewModel = _dateRangeView.ViewModel;
            ViewModel.DateRangeViewModel.Initialize(DateTime.Today, ViewModel.PopulateData);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            HeaderLabel.SetBinding(Label.TextProperty, nameof(BaseWeekViewModel.HeaderLabelText));
            // Visibility is bound to HeaderLabelText through NotNullVisibilityConverter.
            HeaderLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(BaseWeekViewModel.HeaderLabelText), converter: new NotNullVisibilityConverter());

            var refreshedAtConveter = new GenericValueConverter<DateTime, string>(t =>
            {
                // "t" is the .NET short time pattern of the current culture, for example 14:05 or
                // 2:05 PM, and it is inserted into the Labels.RefreshedAt format.
                return string.Format(Labels.RefreshedAt, t.ToString("t"));
            });
            _refreshedAtLabel.SetBinding(Label.TextProperty, nameof(BaseWeekViewModel.RefreshTime), converter: refreshedAtConveter);
        }
        #endregion
    }
}
