/*
 * Lists the languages the app offers and marks the selected one with a tick. The page builds a
 * single-selection list with fixed row heights, and the list is the page's only content, bound to
 * AvailableLanguages. Each row is a LanguageItemView bound to one LanguageItemViewModel: its
 * title, its IsSelected flag for the tick, and its Command, which runs when the row is tapped.
 */
#region

using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.ChangeLanguage;
using NordaTia.Views.Shared;
using Xamarin.Forms;

#endregion

namespace NordaTia.Pages.ChangeLanguage
{
	public class ChangeLanguagePage : BaseNavigationPage<ChangeLanguageViewModel>
	{
        #region Fields 

        private ExtendedListView _languagesListView;

        #endregion

        public ChangeLanguagePage() : base(true, false, false, true, false) {}

        #region Methods

        protected override void Initialize()
        {
            base.Initialize();

            // RecycleElement reuses row cells while scrolling, so each row takes all its content
            // from bindings. With HasUnevenRows false, every row uses the RowHeight from
            // DeviceValue(60).
            _languagesListView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = false,
                RowHeight = DeviceExtensions.DeviceValue(60),
                BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
                ItemTemplate = new DataTemplate(typeof(LanguageItemView)),
                SelectionMode = ListViewSelectionMode.Single
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The list fills the page; there is no other content.
            Content = _languagesListView;
        }

        protected override void SetBindings()
        {
            base.SetBindings();
            // The list shows whatever collection AvailableLanguages holds on the view model.
            _languagesListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ChangeLanguageViewModel.AvailableLanguages));
        }

        #endregion

        #region Item View

        /// <summary>
        /// Row cell for one language; its title, tick and tap command all come from bindings to
        /// LanguageItemViewModel properties.
        /// </summary>
        class LanguageItemView : BaseItemCell<LanguageItemViewModel>
		{
            #region Fields

            private ExtendedLabel _titleLabel;
            private Image _tickImage;

			#endregion

			#region Methods

			protected override void Initialize()
			{
                base.Initialize();

				_titleLabel = new ExtendedLabel
				{
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = DeviceExtensions.DeviceValue(50),
                    VerticalTextAlignment = TextAlignment.Center,
                    Style = NordaTia.Resources.AppResources.Styles.Labels.Black15
				};

                // Fixed 13 by 10 tick, shown only for the selected language through the IsSelected
                // binding.
                _tickImage = new Image
                {
                    HeightRequest = 10,
                    WidthRequest = 13,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = Common.Resources.AppResources.Constants.HorizontalPadding,
                    Source = "tick"
                };
			}

            protected override void BuildLayout()
			{
				base.BuildLayout();

                View = new StackLayout
				{
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
					Children = 
					{
                        _titleLabel,
                        _tickImage
					}
				};
			}

            protected override void SetBindings()
			{
                base.SetBindings();

				_titleLabel.SetBinding(Label.TextProperty, nameof(LanguageItemViewModel.Title));
                _tickImage.SetBinding(VisualElement.IsVisibleProperty, nameof(LanguageItemViewModel.IsSelected));
                // Tapping a row runs the item's Command through the cell's TapGestureRecognizer.
                TapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(LanguageItemViewModel.Command));
            }

			#endregion
        }

        #endregion
	}
}
