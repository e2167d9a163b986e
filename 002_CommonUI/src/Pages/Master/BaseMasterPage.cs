/*
 * Builds the side-menu page of a master-detail layout. The constructor creates the page's own view
 * model and then calls Initialize, BuildLayout, ApplyStyles and SetContext in that order, so each
 * override can rely on the fields made by the steps before it. The options list and the optional
 * header are given the view model as their binding context. Bindings and the tap handler are
 * attached only while the page is showing. Tapping an option runs its action and its command,
 * closes the master and clears the selection. On devices that use a safe area, the content margin
 * follows the orientation.
 */
using Common.Enums;
using Common.Infrastructure.Extensions;
using Common.Resources;
using static Common.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.Master;
using Common.UI.Views;
using Common.UI.Views.Master;
using Xamarin.Forms;

namespace Common.UI.Pages.Master
{
    public class BaseMasterPage<TMasterPageViewModel> : ContentPage where TMasterPageViewModel : MasterPageViewModel, new()
    {
        /// <summary>
        /// In portrait this gives 20 at the top and bottom. In landscape it gives only a left
        /// margin of 10.
        /// </summary>
        private const int PaddingForSafeArea = 20;
        
        private ExtendedListView _optionsListView;
        private ContentView _footerLayout;

        protected BaseView HeaderView;
        protected StackLayout ContentLayout;
        public TMasterPageViewModel ViewModel { get; }

        /// <summary>
        /// The footer holder is added to the layout only when a header exists, so without a header
        /// a footer set here is never shown.
        /// </summary>
        protected View FooterView
        {
            get => _footerLayout.Content;
            set => _footerLayout.Content = value;
        }

        public BaseMasterPage()
        {
            ViewModel = new TMasterPageViewModel();

            Initialize();
            BuildLayout();
            ApplyStyles();
            SetContext();
        }

        public virtual void OnOrientationChanged(PageOrientation orientation)
        {
            ViewModel.Orientation = orientation;
            UpdateSafeAreaMargin();
        }

        protected virtual void Initialize()
        {
            Title = ViewModel.TitleString;

            ContentLayout = new StackLayout
            {
                Spacing = 0
            };

            _footerLayout = new ContentView();
            _optionsListView = new ExtendedListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(typeof(MenuOptionContainerCell)),
                ScrollEnabled = false
            };

            // HeaderView is null unless a subclass assigns it before this point, so an override
            // must set it before calling the base method.
            HeaderView?.Initialize();
        }

        protected virtual void BuildLayout()
        {
            HeaderView?.BuildLayout();

            // Without a header the page holds only the options list, with no separator and no
            // footer.
            if (HeaderView == null)
            {
                ContentLayout.Children.Add(_optionsListView);
            }
            else
            {
                ContentLayout.Children.Add(HeaderView);
                ContentLayout.Children.Add(new SeparatorView
                {
                    Margin = new Thickness
                    {
                        Bottom = DeviceExtensions.OnDevice(14, 21)
                    }
                });
                ContentLayout.Children.Add(_optionsListView);
                ContentLayout.Children.Add(_footerLayout);
            }

            Content = ContentLayout;
            // The margin is set on Content, so this call must come after Content is assigned.
            UpdateSafeAreaMargin();
        }

        protected virtual void ApplyStyles()
        {
            HeaderView?.ApplyStyles();
            BackgroundColor = AppResources.Colors.MasterPageBackground;
        }

        protected virtual void SetContext()
        {
            BindingContext = ViewModel;
            _optionsListView.BindingContext = ViewModel;

            if (HeaderView != null)
            {
                HeaderView.BindingContext = ViewModel;
            }
        }

        /// <summary>
        /// Runs on every appearance and is undone by RemoveBindings on disappearance, so the tap
        /// handler is never attached twice.
        /// </summary>
        protected virtual void AddBindings()
        {
            _optionsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Options));
            _optionsListView.ItemTapped += ListViewItemTapped;
            HeaderView?.AddBindings();
        }

        protected virtual void RemoveBindings()
        {
            HeaderView?.RemoveBindings();
            _optionsListView.ItemTapped -= ListViewItemTapped;
            _optionsListView.RemoveBinding(ItemsView<Cell>.ItemsSourceProperty);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AddBindings();
        }

        protected override void OnDisappearing()
        {
            RemoveBindings();
            base.OnDisappearing();
        }

        protected virtual void ListViewItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Items that are not option view models skip their own action and command, but they
            // still close the master and clear the selection.
            if (e.Item is MasterOptionCellViewModel item)
            {
                item.TapAction?.Invoke();
                item.Command?.Execute(e.Item);
            }

            ViewModel.CloseMasterCommand?.Execute(null);
            _optionsListView.SelectedItem = null;
        }

        public void UpdateSafeAreaMargin()
        {
            // When the safe area does not apply, the margin is left unchanged.
            if (BaseAppSettings.Instance.SafeArea.IsSafeAreaApplicable())
            {
                Content.Margin = ViewModel.Orientation.IsPortrait()
                    ? new Thickness(0, PaddingForSafeArea)
                    : new Thickness(0)
                    {
                        Left = PaddingForSafeArea / 2.0
                    };
            }
        }
    }
}
