/*
 * Shows a fixed-height list of checkable items with a Done button below it, bound to a
 * MultiSelectViewModel. Items, SaveCommand and HasChanges come from the view model, and every
 * OnAppearing asks it to PopulateData. SaveState captures the ids of checked items, the extra long
 * value and the change flag. RestoreState writes them back into the view model so a recreated page
 * can resume the selection.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources.Multilingual;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Resources;
using NordaTia.ViewModels.Shared;
using NordaTia.Views.Shared;
using Xamarin.Forms;

namespace NordaTia.Pages
{
	public class MultiSelectPage<TViewModel> : BaseNavigationPage<TViewModel>, IRestorablePage<MultiSelectPage<TViewModel>.PageState>
		where TViewModel : MultiSelectViewModel, new()
	{
		protected ExtendedListView ListView;
		private ExtendedButton _doneButton;

		public MultiSelectPage() : base()
		{ }

		public MultiSelectPage(long additionalProperty = 0) : base()
		{
			// A call with no arguments binds to the parameterless constructor, so
			// AdditionalProperty is set here only when a value is passed; ViewModel must already
			// exist after base construction.
			ViewModel.AdditionalProperty = additionalProperty;
		}

		public PageState SaveState()
		{
			// SelectedItems holds the ids of checked items; with items 3 and 7 checked it yields 3
			// and 7.
			return new PageState(){
				SelectedItems = ViewModel.Items.Where(x => x.IsChecked).Select(x => x.Id),
				AdditionalLongProperty = ViewModel.AdditionalProperty,
				HasChanges = ViewModel.HasChanges
			};
		}

		public void RestoreState(PageState state)
		{
			// Only the saved ids go back into SelectedItems; the list itself is filled later when
			// OnAppearing calls PopulateData.
			ViewModel.SelectedItems = state.SelectedItems;
			ViewModel.AdditionalProperty = state.AdditionalLongProperty;
			ViewModel.HasChanges = state.HasChanges;
		}

		protected MultiSelectPage(
			bool hasNavigationBar = true,
			bool hasFooterBar = false,
			bool adjustNothing = false,
			bool hasLoadingIndicator = true,
			bool hasGradient = false) : base(hasNavigationBar, hasFooterBar, adjustNothing, hasLoadingIndicator, hasGradient)
		{ }

		protected override void Initialize()
		{
			base.Initialize();

			// Cells are recycled and every row has the same fixed height, since HasUnevenRows is
			// false.
			ListView = new ExtendedListView(ListViewCachingStrategy.RecycleElement, false)
			{
				HasUnevenRows = false,
				RowHeight = DeviceExtensions.DeviceValue(60),
				BackgroundColor = AppResources.Colors.Background.LightGray,
				VerticalOptions = LayoutOptions.FillAndExpand,
				ItemTemplate = new DataTemplate(typeof(CheckableItemCell))
			};

			_doneButton = new ExtendedButton
			{
				VerticalOptions = LayoutOptions.End,
				Text = CommonLabels.Done,
				DisableTextColor = Color.White,
				UseCustomDisableTextColor = true,
				ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets
			};
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();
			// The Content setter adds this stack to the root layout sized to the parent.
			Content = new StackLayout
			{
				BackgroundColor = AppResources.Colors.Background.LightGray,
				Spacing = Common.UI.CustomControls.SeparatorView.DefaultHeight,
				Children =
				{
					ListView,
					_doneButton
				}
			};
		}

		protected override void ApplyStyles()
		{
			base.ApplyStyles();
			_doneButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
		}

		protected override void SetBindings()
		{
			base.SetBindings();

			ListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(MultiSelectViewModel.Items));

			_doneButton.SetBinding(Button.CommandProperty, nameof(MultiSelectViewModel.SaveCommand));
			// Done is enabled only while HasChanges is true, and its opacity is derived from the
			// same flag by DisableOpacityConverter.
			_doneButton.SetBinding(IsEnabledProperty, nameof(MultiSelectViewModel.HasChanges));
			_doneButton.SetBinding(OpacityProperty, nameof(MultiSelectViewModel.HasChanges),
				converter: new DisableOpacityConverter());
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Runs on every appearance, including returns from other pages.
			ViewModel.PopulateData();
		}

		public class PageState
		{
			/// <summary>
			/// Checked item ids, which RestoreState copies into the view model's SelectedItems.
			/// </summary>
			public IEnumerable<long> SelectedItems { get; set; }
			public long AdditionalLongProperty { get; set; }
			public bool HasChanges { get; set; }
		}
	}
}
