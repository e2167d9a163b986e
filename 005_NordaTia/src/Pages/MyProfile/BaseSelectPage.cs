/*
 * Shows a full-height list of options with a Done button underneath, and passes taps and the
 * command to a BaseSelectViewModel. Initialize creates both controls, which BuildLayout,
 * ApplyStyles and the binding methods then use, so it has to run first. The selection survives a
 * page restore as the view model's SelectedItemId, and the data is loaded again each time the page
 * appears.
 */
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;
using NordaTia.Views.MyProfile;
using Xamarin.Forms;
using AppResources = NordaTia.Resources.AppResources;

namespace NordaTia.Pages.MyProfile
{
    public class BaseSelectPage<TViewModel> : BaseNavigationPage<TViewModel>, IRestorablePage<long> where TViewModel : BaseSelectViewModel, new()
    {
		private ExtendedListView _listView;

		private ExtendedButton _doneButton;

		public BaseSelectPage()
            : base(true, false, false, true, false) { }

		/// <summary>
		/// The saved state is only the selected item's id, so a restored page gets its items back
		/// from PopulateData when it appears again.
		/// </summary>
		public long SaveState()
        {
            return ViewModel.SelectedItemId;
        }

        public void RestoreState(long state)
        {
            ViewModel.SelectedItemId = state;
        }

		protected override void Initialize()
		{
			base.Initialize();

			// Items use OptionItemCell, and RecycleElement caching reuses cells as the list
			// scrolls.
			_listView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
			{
				BackgroundColor = AppResources.Colors.Background.LightGray,
				ItemTemplate = new DataTemplate(typeof(OptionItemCell)),
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			_doneButton = new ExtendedButton
			{
				VerticalOptions = LayoutOptions.End,
				Text = CommonLabels.Done
			};
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();

			Content = new StackLayout
			{
				BackgroundColor = AppResources.Colors.Background.LightGray,
				Spacing = Common.UI.CustomControls.SeparatorView.DefaultHeight,
				Children =
				{
					_listView,
					_doneButton
				}
			};
		}

		protected override void ApplyStyles()
		{
			base.ApplyStyles();

			_doneButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
		}

		protected override void AddBindings()
		{
			base.AddBindings();

			_listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Items));
			// ScrolledIndexPath is tied to the view model's CurrentIndexPath, so the view model
			// can track or set the scroll position.
			_listView.SetBinding(ExtendedListView.ScrolledIndexPathProperty, nameof(ViewModel.CurrentIndexPath));
			_doneButton.SetBinding(Button.CommandProperty, nameof(ViewModel.DoneCommand));

			_listView.ItemTapped += OnItemTapped;
		}

		/// <summary>
		/// Undoes AddBindings in reverse order and unhooks the tap handler, so a page that is bound
		/// again does not handle each tap twice.
		/// </summary>
		protected override void RemoveBindings()
		{
			_listView.ItemTapped -= OnItemTapped;

			_doneButton.RemoveBinding(Button.CommandProperty);
			_listView.RemoveBinding(ExtendedListView.ScrolledIndexPathProperty);
			_listView.RemoveBinding(ItemsView<Cell>.ItemsSourceProperty);

			base.RemoveBindings();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			ViewModel.PopulateData();
		}

		/// <summary>
		/// Hands the tapped item's bound object to the view model, which decides what selecting it
		/// means.
		/// </summary>
		private void OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			ViewModel.SelectOption(e.Item);
		}
	}
}
