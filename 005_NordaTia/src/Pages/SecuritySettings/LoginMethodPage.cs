/*
 * A page that lists login methods so the user can pick one and then confirm the choice with a Done
 * button. The list takes its rows from the view model's Methods, shown through MethodItemCell.
 * Taps are routed through OnItemTapped to SelectMethod. The button's command, enabled state and
 * opacity follow SaveCommand and IsSaveButtonEnabled. Data is requested from the view model each
 * time the page appears. Only the current method is kept for a page restore, and restoring also
 * clears IsFirstLoad.
 */
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources.Multilingual;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Pages;
using NordaTia.Models.Enums;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.SecuritySettings;
using NordaTia.Views.SecuritySettings;
using Xamarin.Forms;

namespace NordaTia.Pages.SecuritySettings
{
    public class LoginMethodPage : BaseNavigationPage<LoginMethodViewModel>, IRestorablePage<LoginMethodPage.PageState>
    {
        private ExtendedButton _doneButton;
        private ExtendedListView _methodsListView;

        public LoginMethodPage() : base(true, false, false, true, false) { }

        public PageState SaveState() =>
            new PageState
            {
                CurrentMethod = ViewModel.CurrentMethod
            };

        public void RestoreState(PageState state)
        {
            ViewModel.CurrentMethod = state.CurrentMethod;
            // Along with the restored CurrentMethod, the view model is marked as not on its first
            // load. The page itself never reads either value.
            ViewModel.IsFirstLoad = false;
        }

        protected override void Initialize()
        {
            // base.Initialize runs first here because neither the list nor the button is
            // registered in Subviews.
            base.Initialize();

            // With RecycleElement, cells are reused as rows scroll, so a MethodItemCell may be
            // shown with a different item's binding context than the one it was created for.
            _methodsListView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
            {
                RowHeight = AppResources.Constants.RowHeight,
                VerticalOptions = LayoutOptions.Fill,
                ItemTemplate = new DataTemplate(typeof(MethodItemCell))
            };

            _doneButton = new ExtendedButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Text = CommonLabels.Done,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            _doneButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Fill,
                Children =
                {
                    _methodsListView,
                    _doneButton
                }
            };
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _methodsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Methods));

            _doneButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
            _doneButton.SetBinding(VisualElement.IsEnabledProperty, nameof(ViewModel.IsSaveButtonEnabled));
            // The opacity converter dims the button whenever IsSaveButtonEnabled is false.
            _doneButton.SetBinding(VisualElement.OpacityProperty, nameof(ViewModel.IsSaveButtonEnabled), converter: new DisableOpacityConverter());

            // Taps are handled through an event rather than a binding. RemoveBindings detaches
            // this handler, so each add has a matching removal.
            _methodsListView.ItemTapped += OnItemTapped;
        }

        protected override void RemoveBindings()
        {
            // Teardown runs in the reverse order of AddBindings: the tap handler first, then the
            // button bindings, then the list source, then the base.
            _methodsListView.ItemTapped -= OnItemTapped;

            _doneButton.RemoveBinding(VisualElement.OpacityProperty);
            _doneButton.RemoveBinding(VisualElement.IsEnabledProperty);
            _doneButton.RemoveBinding(Button.CommandProperty);
            _methodsListView.RemoveBinding(ItemsView<Cell>.ItemsSourceProperty);

            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // PopulateData runs on every appearance, after the base handler.
            ViewModel.PopulateData();
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs eventArgs)
        {
            // Tapped items that are not a MethodItemViewModel are ignored. Selecting a method does
            // not save it; saving happens only through SaveCommand on the Done button.
            if (eventArgs.Item is MethodItemViewModel methodItemViewModel)
            {
                ViewModel.SelectMethod(methodItemViewModel);
            }
        }

        /// <summary>
        /// Holds the single value this page saves for restore.
        /// </summary>
        public class PageState
        {
            public LoginMethod CurrentMethod { get; set; }
        }
    }
}
