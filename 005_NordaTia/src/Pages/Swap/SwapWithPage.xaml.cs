/*
 * Lists the employees whose shifts the user's shift could be swapped with. It uses a recycling
 * list of SwapEmployeeItemCell rows bound to SwapWithViewModel.Items, plus a no-employees label
 * whose visibility is bound to the view model. Only the user's shift, the skip flag and
 * ActionSource are saved and restored, and the list is repopulated in OnAppearing each time the
 * page is shown. Tapping a row passes its item to the view model's select-employee command.
 */
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Models.Shift;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Swap;
using NordaTia.Views.Swap;
using Xamarin.Forms;

namespace NordaTia.Pages.Swap
{
    public class SwapWithPage : BaseNavigationPage<SwapWithViewModel>, IRestorablePage<SwapWithPage.PageState>
    {
        private ExtendedLabel _noEmployeesLabel;
        private ExtendedListView _listView;

        public SwapWithPage() : base(true, false, false, true)
        {
        }

        public SwapWithPage(PageState state) : this()
        {
            RestoreState(state);
        }

        public PageState SaveState()
        {
            return new PageState
            {
                MyShift = ViewModel.MyShift,
                IsNeedSkipPrevPage = ViewModel.IsNeedSkipPrevPage,
                ActionSource = ViewModel.ActionSource
            };
        }

        public void RestoreState(PageState state)
        {
            ViewModel.MyShift = state.MyShift;
            ViewModel.IsNeedSkipPrevPage = state.IsNeedSkipPrevPage;
            ViewModel.ActionSource = state.ActionSource;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // RecycleElement reuses cells as rows scroll, so SwapEmployeeItemCell is rebound to
            // new items rather than created once per row.
            _listView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
                ItemTemplate = new DataTemplate(typeof(SwapEmployeeItemCell)),
                Footer = NordaTia.Resources.AppResources.SafeAreaResources.ListFooterView,
                AutomationId = $"{GetType().Name}__listView",
            };
            
            // Starts hidden; the IsNoEmployeesVisible binding decides when it shows.
            _noEmployeesLabel = new ExtendedLabel
            {
                Margin = new Thickness(AppResources.Constants.HorizontalPadding, 0),
                LineBreakMode = LineBreakMode.WordWrap,
                MaxRowsCount = int.MaxValue,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = Labels.NoEmployees,
                IsVisible = false,
                AutomationId = $"{GetType().Name}__noEmployeesLabel",
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            // The list fills the whole root layout from its top-left corner.
            RootRelativeLayout.Children.Add(_listView,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height));
            
            // Overlays the list, offset down by NoResultFoundPaddingTop and spanning the full
            // width. A null height constraint leaves the label at its own measured height.
            RootRelativeLayout.Children.Add(_noEmployeesLabel,
                Constraint.Constant(0),
                Constraint.Constant(AppResources.Constants.NoResultFoundPaddingTop),
                Constraint.RelativeToParent(parent => parent.Width),
                null);
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            
            _noEmployeesLabel.SetStyle(NordaTia.Resources.AppResources.Styles.NoEmployeeLabelStyle);
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            // The tap handler is attached together with the bindings and detached in
            // RemoveBindings, so once the bindings are removed the page no longer forwards taps.
            _listView.ItemTapped += OnItemTapped;

            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Items));
            _noEmployeesLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsNoEmployeesVisible));
        }

        /// <summary>
        /// Removes in the reverse order of AddBindings, with base called last.
        /// </summary>
        protected override void RemoveBindings()
        {
            _noEmployeesLabel.RemoveBinding(IsVisibleProperty);
            _listView.RemoveBinding(ItemsView<Cell>.ItemsSourceProperty);
            _listView.ItemTapped -= OnItemTapped;
            
            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.PopulateData();
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The null-conditional call makes a tap do nothing while the command is unset; the
            // tapped item is passed as the command parameter.
            ViewModel.SelectEmployeeCommand?.Execute(e.Item);
        }

        /// <summary>
        /// ActionSource is inherited from BaseActionCallerState.
        /// </summary>
        public class PageState : Models.BaseActionCallerState
        {
            public ScheduleShiftModel MyShift { get; set; }
            public bool IsNeedSkipPrevPage { get; set; }
        }
    }
}
