/*
 * Shows the co-workers of one shift in a fixed-height, pull-to-refresh list under a mode selector,
 * with a message label placed in the same area as the list. The shift id, own-shift flag and view
 * mode live on the view model. The constructor or RestoreState writes them, and SaveState reads
 * them back, so a restored page comes back with the same shift and mode. Controls are created in
 * Initialize, placed in BuildLayout and bound in AddBindings, and RemoveBindings detaches the same
 * five bindings.
 */
using Common.Infrastructure.PageRestore.Interfaces;
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.Infrastructure;
using NordaTia.ViewModels.CoWorkers;
using NordaTia.Views.Shared;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.Views.Coworkers;

namespace NordaTia.Pages.CoWorkers
{
    [PageRestoringHub(typeof(CommonPageRestoringHub))]
    public class CoworkersPage : BaseNavigationPage<CoworkersViewModel>, IRestorablePage<CoworkersPage.State>
    {
        /// <summary>
        /// Snapshot passed through IRestorablePage; its three values are copied to and from the
        /// view model one to one.
        /// </summary>
        public class State
        {
            public long ShiftId { get; set; }
            public bool IsMyShift { get; set; }
            public CoworkersViewModel.ViewMode Mode {get;set;}
        }

        private SegmentedControl _segmentedControl;
        private ListView _listView;
        private Label _emptyListLabel;
        
        /// <summary>
        /// Leaves shift id, own-shift flag and mode at the view model's starting values;
        /// RestoreState is the method here that fills them in afterwards.
        /// </summary>
        public CoworkersPage() : base(true, false, false) { }
        
        /// <summary>
        /// Writes the shift identity onto the view model; the mode isn't set here, so it keeps the
        /// view model's initial value.
        /// </summary>
        public CoworkersPage(long shiftId, bool isMyShift) : base(true, false, false)
        {
            ViewModel.ShiftId = shiftId;
            ViewModel.IsMyShift = isMyShift;
        }

        public State SaveState()
        {
            var result = new State
            {
                ShiftId = ViewModel.ShiftId,
                IsMyShift = ViewModel.IsMyShift,
                Mode = ViewModel.Mode
            };
            return result;
        }

        public void RestoreState(State state)
        {
            ViewModel.ShiftId = state.ShiftId;
            ViewModel.IsMyShift = state.IsMyShift;
            ViewModel.Mode = state.Mode;
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _segmentedControl = new SegmentedControl(DeviceValue(100))
            {
                AutomationId = GetType().Name + "__segmentedControl",
            };

            // RecycleElement reuses cell instances as rows scroll, HasUnevenRows false gives every
            // row the same DeviceValue(60) height, and the template selector picks each row's
            // template.
            _listView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = false,
                RowHeight = DeviceValue(60),
                ItemTemplate = new CoworkerTemplateSelector(),
                IsPullToRefreshEnabled = true,
                AutomationId = GetType().Name + "_CoworkersList"
            };
            // Starts hidden; its visibility comes from the EmployeeItems binding added in
            // AddBindings.
            _emptyListLabel = new ExtendedLabel
            {
                Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, DeviceValue(60)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxRowsCount = int.MaxValue,
                Style = AppResources.Styles.NoEmployeeLabelStyle,
                IsVisible = false,
                AutomationId = GetType().Name + "_CoworkersEmptyListLabel"
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            // Row 0 sizes to the selector and row 1 takes the remaining height; the empty label
            // and the list share row 1, and the list, added later, sits above the label in drawing
            // order.
            Content = new Grid
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                Children =
                {
                    { _segmentedControl, 0, 0 },
                    { _emptyListLabel, 0, 1 },
                    { _listView, 0, 1 }
                }
            };
        }
        
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The selector's items are assigned directly instead of bound, so they are set again
            // here each time the binding context changes.
            _segmentedControl.ItemsSource = ViewModel.ModeItems;
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            _listView.SetBinding(ListView.ItemsSourceProperty, nameof(CoworkersViewModel.EmployeeItems));
            _listView.SetBinding(ListView.RefreshCommandProperty, nameof(CoworkersViewModel.RefreshCommand));
            _listView.SetBinding(ListView.IsRefreshingProperty, nameof(CoworkersViewModel.IsRefreshing));
            _emptyListLabel.SetBinding(Label.TextProperty, nameof(CoworkersViewModel.EmptyLabelText));
            // Visibility follows the same EmployeeItems value as the list, passed through an
            // IsEmptyConverter with NotNull set to true.
            _emptyListLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(CoworkersViewModel.EmployeeItems),
                converter: new IsEmptyConverter { NotNull = true });
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
            _listView.RemoveBinding(ListView.ItemsSourceProperty);
            _listView.RemoveBinding(ListView.RefreshCommandProperty);
            _listView.RemoveBinding(ListView.IsRefreshingProperty);
            _emptyListLabel.RemoveBinding(Label.TextProperty);
            _emptyListLabel.RemoveBinding(VisualElement.IsVisibleProperty);
        }
    }
}
