/*
 * Builds an employee directory screen with a search bar above a pull-to-refresh list, a "no
 * results" message, and a filter icon with a count badge in the navigation bar. Controls are
 * created in Initialize, arranged in BuildLayout, styled in ApplyStyles and wired to the view
 * model in SetBindings, and each override calls its base first. Only the search text is carried
 * across page restore, moving through SaveState and RestoreState into the view model. While the
 * page is shown, Android soft input uses resize mode, and it goes back to pan mode when the page
 * disappears.
 */
using System.Linq;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Pages;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.Views.EmployeeList;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using NordaTia.ViewModels.EmployeeList;
using Application = Xamarin.Forms.Application;

namespace NordaTia.Pages.EmployeeList
{
    public class EmployeeListPage : BaseDetailPage<EmployeeListViewModel>, IRestorablePage<EmployeeListPage.State>
    {
        #region Fields

        ExtendedSearchBar _searchBar;
        ExtendedListView _employeeList;
        ExtendedLabel _emptyListLabel;

        Image _filterIcon;
        ExtendedLabel _filterCountLabel;
        Frame _filterCountFrame;
        AbsoluteLayout _filterButtonLayout;

        /// <summary>
        /// Serves both as the badge's corner radius and as half its height, so the badge's ends are
        /// fully rounded: radius 8 gives height 16 with corners of 8, and radius 10 gives height
        /// 20.
        /// </summary>
        readonly int _filterCountFrameRadius = DeviceExtensions.OnDevice(8, 10);
        TapGestureRecognizer _filterLayoutClick;

        #endregion

        #region RestorablePage

        /// <summary>
        /// Only the search text is captured; the list contents and the filter count are not part of
        /// the saved state.
        /// </summary>
        public State SaveState() =>
            new State {SearchText = ViewModel.SearchText};

        /// <summary>
        /// Written to the view model rather than the control, and the search bar's Text is bound to
        /// SearchText in SetBindings.
        /// </summary>
        public void RestoreState(State state) => ViewModel.SearchText = state.SearchText;

        #endregion

        #region Init

        protected override void Initialize()
        {
            base.Initialize();

            // MaxLength caps typed search input at 50 characters.
            _searchBar = new ExtendedSearchBar
            {
                Placeholder = Labels.SearchByName,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = 50
            };

            // Starts hidden; its visibility is later driven by a binding on FilteredEmployeeItems.
            // MaxRowsCount set to int.MaxValue lets a long message wrap without a row limit.
            _emptyListLabel = new ExtendedLabel
            {
                Style = NordaTia.Resources.AppResources.Styles.NoEmployeeLabelStyle,
                Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding,
                    DeviceExtensions.DeviceValue(60)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxRowsCount = int.MaxValue,
                IsVisible = false
            };

            // RecycleElement reuses row cells while scrolling. HasUnevenRows is false, so every
            // row takes the single fixed, device-scaled RowHeight.
            _employeeList = new ExtendedListView(ListViewCachingStrategy.RecycleElement, false)
            {
                HasUnevenRows = false,
                RowHeight = DeviceExtensions.DeviceValue(60),
                IsPullToRefreshEnabled = true,
                ItemTemplate = new DataTemplate(typeof(EmployeeItemCell)),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            _filterButtonLayout = new AbsoluteLayout();

            _filterIcon = new Image
            {
                HeightRequest = DeviceExtensions.OnDevice(25, 37.5),
                WidthRequest = DeviceExtensions.OnDevice(25, 37.5),
                Source = ImageSource.FromFile("filter"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };

            _filterCountLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            _filterCountLabel.SetStyle(Common.Resources.AppResources.Styles.MasterBubbleLabelStyle);

            _filterCountFrame = new Frame
            {
                BackgroundColor = NordaTia.Resources.AppResources.Colors.AppColors.MainOrange,
                HasShadow = false,
                HeightRequest = _filterCountFrameRadius * 2,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = _filterCountFrameRadius,
                Content = _filterCountLabel,
                Padding = new Thickness(DeviceExtensions.OnDevice(5, 7), 0),
                Margin = 0
            };

            _filterButtonLayout.Children.Add(_filterIcon);
            _filterButtonLayout.Children.Add(_filterCountFrame);

            _filterLayoutClick = new TapGestureRecognizer();
            _filterButtonLayout.GestureRecognizers.Add(_filterLayoutClick);

            // Bounds (0,0,1,1) with All flags make the icon fill the whole filter button area.
            AbsoluteLayout.SetLayoutBounds(_filterIcon, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(_filterIcon, AbsoluteLayoutFlags.All);

            // With PositionProportional, x = 1 pins the badge to the right edge, and a negative y
            // lifts it above the icon's top edge (by -0.5 or -0.25 depending on device). Width and
            // height of -1 let the badge size itself to its label.
            AbsoluteLayout.SetLayoutBounds(_filterCountFrame,
                new Rectangle(1, DeviceExtensions.OnDevice(-.5, -.25), -1, -1));
            AbsoluteLayout.SetLayoutFlags(_filterCountFrame, AbsoluteLayoutFlags.PositionProportional);

            // The filter button goes in as the third navigation bar item; the first two are passed
            // as null.
            NavigationBar.AddItems(null, null, _filterButtonLayout);
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The outer stack is constrained to the parent's full width and height, so the list
            // can fill the remaining space below the search bar.
            RootRelativeLayout.Children.Add(
                new StackLayout
                {
                    Spacing = 0,
                    Children =
                    {
                        _searchBar,
                        new StackLayout
                        {
                            BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
                            Spacing = 0,
                            Children =
                            {
                                _emptyListLabel,
                                _employeeList
                            }
                        }
                    }
                },
                widthConstraint: Constraint.RelativeToParent(p => p.Width),
                heightConstraint: Constraint.RelativeToParent(p => p.Height)
            );
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            RootRelativeLayout.BackgroundColor = Common.Resources.AppResources.Colors.GradientStartBackground;

            _searchBar.SetStyle(NordaTia.Resources.AppResources.Styles.SearchBarStyle);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _searchBar.SetBinding(Xamarin.Forms.SearchBar.TextProperty, nameof(ViewModel.SearchText));

            _employeeList.SetBinding(Xamarin.Forms.ListView.ItemsSourceProperty, nameof(ViewModel.FilteredEmployeeItems));
            _employeeList.SetBinding(Xamarin.Forms.ListView.RefreshCommandProperty, nameof(ViewModel.RefreshCommand));
            _employeeList.SetBinding(Xamarin.Forms.ListView.IsRefreshingProperty, nameof(ViewModel.IsRefreshing));

            // The message is rebuilt from the current search text; for a search of "Ann", "Ann" is
            // inserted into the NoResultsForFormat pattern.
            _emptyListLabel.SetBinding(Label.TextProperty, nameof(ViewModel.SearchText),
                converter: new GenericValueConverter<string, string>(text =>
                    string.Format(Labels.NoResultsForFormat, text)));
            // Visibility follows the filtered collection through IsEmptyConverter, so the label
            // and the list are shown in the same stack.
            _emptyListLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.FilteredEmployeeItems),
                converter: new IsEmptyConverter {NotNull = true});

            _filterCountLabel.SetBinding(Label.TextProperty, nameof(ViewModel.FilterCounter), converter:
                new GenericValueConverter<int, string>(value => value.ToString()));
            // Hides the badge when the counter is 0; a counter of 3 shows the badge with the text
            // "3".
            _filterCountFrame.SetBinding(IsVisibleProperty, nameof(ViewModel.FilterCounter),
                converter: new GenericValueConverter<int, bool>(value => value != 0));

            // The recognizer sits on the whole absolute layout, so tapping either the icon or the
            // badge runs OpenFilterCommand.
            _filterLayoutClick.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.OpenFilterCommand));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resize mode shrinks the window when the keyboard opens while the search bar is used;
            // On<Android> limits this to Android.
            Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            ViewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Switches back to pan mode before the base handler runs, so later pages are not left
            // in resize mode.
            Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
            base.OnDisappearing();
        }

        #endregion

        #region Types

        /// <summary>
        /// Snapshot type used by IRestorablePage; it holds nothing but the search text.
        /// </summary>
        public class State
        {
            public string SearchText { get; set; }
        }

        #endregion
    }
}
