/*
 * A menu cell that picks its inner content from the type of its view model and places that content
 * above a separator row. The content is created the first time a binding context arrives and is
 * reused after that. Its left padding depends on whether the item is a sub-menu. AddBindings and
 * RemoveBindings forward to the content through IOptionCellContent, so both need the content to
 * exist already.
 */
using Common.Infrastructure.Services;
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels;
using Common.UI.ViewModels.Master;
using Common.UI.Views.Master.OptionCells;
using Xamarin.Forms;

namespace Common.UI.Views.Master
{
    public class MenuOptionContainerCell : ExtendedCell
    {
        #region UI Fields

        private Grid _rootGrid;
        private ContentView _contentView;
        private SeparatorView _separatorView;

        private View _view;

        #endregion

        #region Properties

        /// <summary>
        /// Null until GetContentForModel has run. It also stays null if the created view does not
        /// implement IOptionCellContent.
        /// </summary>
        private IOptionCellContent OptionCellContent => _view as IOptionCellContent;

        /// <summary>
        /// A direct cast: a binding context of another type throws, while null gives null.
        /// </summary>
        private MasterOptionCellViewModel ViewModel => (MasterOptionCellViewModel)BindingContext;

        #endregion

        #region Base Overrides

        protected override void Initialize()
        {
            // Row 0 fills the remaining height with the content. Row 1 has the separator's fixed
            // default height.
            _rootGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(SeparatorView.DefaultHeight) },
                },
                RowSpacing = 0,
                Padding = 0
            };

            _contentView = new ContentView();

            // Starts hidden. Only the IsSeparatorVisible binding shows it.
            _separatorView = new SeparatorView
            {
                IsVisible = false
            };
        }

        protected override void BuildLayout()
        {
            _rootGrid.Children.Add(_contentView);
            _rootGrid.Children.Add(_separatorView, 0, 1);

            View = _rootGrid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Content is created once per cell. Later binding contexts keep the first content
            // type, even if the view model type changes.
            if (OptionCellContent == null)
            {
                _view = GetContentForModel(ViewModel);
                _contentView.Content = _view;

                // ?? binds tighter than ?:, so a null view model or a non-sub-menu item gets
                // single left padding, and a sub-menu gets double. The right padding is half the
                // horizontal padding.
                _contentView.Padding = new Thickness
                {
                    Left = AppResources.Constants.HorizontalPadding * (ViewModel?.IsSubMenu ?? false ? 2 : 1),
                    Right = AppResources.Constants.HorizontalPadding / 2
                };
            }
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _separatorView.SetBinding(IsVisibleProperty, nameof(MasterOptionCellViewModel.IsSeparatorVisible));
            _rootGrid.SetBinding(ClassIdProperty, nameof(MasterOptionCellViewModel.ClassId));
            // Relies on the content created in OnBindingContextChanged, so a binding context must
            // be set before this runs.
            OptionCellContent.AddBindings();
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
            OptionCellContent.RemoveBindings();
            _separatorView.RemoveBinding(IsVisibleProperty);
            _rootGrid.RemoveBinding(ClassIdProperty);
        }

        #endregion

        /// <summary>
        /// The first matching case wins. A null or unmatched view model, including a plain
        /// MasterOptionCellViewModel, gets a LabelCellContent.
        /// </summary>
        private View GetContentForModel(BaseCellViewModel viewModel)
        {
            switch (viewModel)
            {
                case SwitchOptionCellViewModel _:
                    return new SwitchCellContent();
                case OptionWithBubbleCellViewModel _:
                    return new LabelWithBubbleCellContent();
                default:
                    return new LabelCellContent();
            }
        }
    }
}
