/*
 * Shows a selectable list on a page with a navigation bar and loading indicator but no footer. The
 * list is created in Initialize and given a transparent background in ApplyStyles; tap handling is
 * attached only while the page is visible. Taps on selectable items go to
 * ViewModel.ChangeSelection unless the app is read-only.
 */
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.Resources.Multilingual;
using Common.Services;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.Selection;
using Common.UI.Views.Selection;
using Xamarin.Forms;

namespace Common.UI.Pages
{
    public class BaseSelectionPage<T> : BasePage<T> where T : BaseSelectionPageViewModel, new()
    {
        #region Public properties

        public bool DoNotUsePermissions;

        #endregion


        #region Protected properties

        protected ExtendedButton CancelButton;
        protected ExtendedLabel TitleLabel;
        protected ExtendedButton DoneButton;
        protected ExtendedListView ListView;

        #endregion


        #region Constructors

        /// <summary>
        /// These flags are set after the base constructor has already run Initialize and
        /// BuildLayout, so those steps see the view model's defaults.
        /// </summary>
        public BaseSelectionPage(bool isMultiSelect, bool isDeselectEnabled = false) : base(true, false, false, true)
        {
            ViewModel.IsMultiSelect = isMultiSelect;
            ViewModel.IsDeselectEnabled = isDeselectEnabled;
        }

        #endregion


        protected override void Initialize()
        {
            base.Initialize();

            // Rows reuse SelectItemCell through element recycling and may have different heights.
            ListView = new ExtendedListView(ListViewCachingStrategy.RecycleElement, useInfiniteScroll: false)
            {
                ItemTemplate = new DataTemplate(typeof(SelectItemCell)),
                HasUnevenRows = true
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            
            ListView.BackgroundColor = Color.Transparent;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribing on appear and unsubscribing on disappear keeps one handler attached
            // across repeated appearances.
            ListView.ItemTapped += ItemTappedButtonClickHandler;
        }

        protected override void OnDisappearing()
        {
            ListView.ItemTapped -= ItemTappedButtonClickHandler;

            base.OnDisappearing();
        }

        #region Protected methods

        protected void ItemTappedButtonClickHandler(object sender, ItemTappedEventArgs e)
        {
            // In read-only mode taps are ignored, as are items that are not ISelectableViewModel;
            // otherwise the item's Id toggles selection.
            if (!BaseAppSettings.Instance.IsReadOnlyMode)
            {
                if (e.Item is ISelectableViewModel selectableViewModel)
                    ViewModel.ChangeSelection(selectableViewModel.Id);
            }
        }

        #endregion
    }
}
