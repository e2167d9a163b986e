/*
 * Lists availability items from EditAvailabilityViewModel.Items in a list that fills the page,
 * with a Next button bound to NextCommand in the navigation bar. Data arrives either through the
 * constructor or from a saved State. SaveStateImpl stores GetAvailabilityData and RestoreStateImpl
 * hands it back to SetData, so the two must stay in step.
 */
using Common.Resources.Multilingual;
using Common.UI.CustomContorls.ExtendedListView;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Resources;
using NordaTia.ViewModels.Availability;
using NordaTia.Views.MyTime.Availability;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NordaTia.Models.MyTime;

namespace NordaTia.Pages.Availability
{
    public class EditAvailabilityPage : BaseAvailabilityPage<EditAvailabilityViewModel, EditAvailabilityPage.State>
    {
        public class State : AvailabilityPageState
        {
            public DefaultAvailabilityWeekModel AvailabilityData { get; set; }
        }

        private ExtendedListView _listView;
        private ExtendedButton _nextButton;

        public EditAvailabilityPage()
        {
        }

        public EditAvailabilityPage(DefaultAvailabilityWeekModel availabilityDayModels)
            : this()
        {
            // Runs after the parameterless constructor and its base chain have finished, and needs
            // ViewModel to be non-null by then.
            ViewModel.SetData(availabilityDayModels);
        }

        protected override void Initialize()
        {
            base.Initialize();

            RootRelativeLayout.BackgroundColor = AppResources.Colors.Background.LightGray;

            // RowHeight -1 together with HasUnevenRows lets each cell set its own height, and
            // RecycleElement reuses cells across items.
            _listView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new AvailabilityTemplateSelector(true),
                RowHeight = -1,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = false,
            };

            _listView.SetRowAnimationsEnabled(false);

            _nextButton = new ExtendedButton
            {
                Text = CommonLabels.Next
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _nextButton.SetStyle(AppResources.Styles.Navigation);
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            NavigationBar.AddItems(rightItem: _nextButton);

            // With no x or y constraint the list sits at the origin, and its size tracks the
            // parent's full width and height.
            RootRelativeLayout.Children.Add(_listView,
                widthConstraint: Constraint.RelativeToParent(layout => layout.Width),
                heightConstraint: Constraint.RelativeToParent(layout => layout.Height));
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _nextButton.SetBinding(Button.CommandProperty, nameof(ViewModel.NextCommand));
            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Items));
        }

        protected override void RestoreStateImpl(State state)
        {
            // A null state passes null on to SetData instead of throwing here.
            ViewModel.SetData(state?.AvailabilityData);
        }

        protected override State SaveStateImpl()
        {
            return new State
            {
                AvailabilityData = ViewModel.GetAvailabilityData()
            };
        }
    }
}
