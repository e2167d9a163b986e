/*
 * Renders one coworker shift as a two-by-two grid bound to a CoworkerShiftItemViewModel, with name
 * above position on the left and start time above end time on the right. Initialize creates the
 * four labels, BuildLayout places them, AddBindings binds each label's text to one view model
 * property, and RemoveBindings undoes those four bindings. The labels must exist before
 * BuildLayout and AddBindings use them, so Initialize has to run first.
 */
using Common.UI.CustomControls;
using NordaTia.ViewModels.CoWorkers;
using NordaTia.Views.Shared;
using Xamarin.Forms;
using Common.Infrastructure.Extensions;

namespace NordaTia.Views.CoWorkers
{
    /// <inheritdoc cref="BaseItemCell{T}" />
    /// <summary>
    ///     Coworker shift item cell.
    /// </summary>
    public class CoworkerShiftItemCell : BaseItemCell<CoworkerShiftItemViewModel>
    {
        private Label _nameLabel;
        private Label _positionLabel;
        private Label _startTimeLabel;
        private Label _endTimeLabel;
        
        /// <inheritdoc />
        protected override void Initialize()
        {
            base.Initialize();

            // Name and position share the star column and truncate at the tail, so long text is
            // cut off rather than pushing the times out of view.
            _nameLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = Resources.AppResources.Styles.Labels.ListItemTitle,
                AutomationId = $"{GetType().Name}__nameLabel"
            };

            _positionLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = Resources.AppResources.Styles.Labels.ListItemSubTitle,
                AutomationId = $"{GetType().Name}__positionLabel"
            };

            // The time labels sit in the auto column, which sizes to the wider of the two times;
            // End alignment right-aligns them within that column.
            _startTimeLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = Resources.AppResources.Styles.Labels.Black15Light,
                AutomationId = $"{GetType().Name}__startTimeLabel"
            };

            _endTimeLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = Resources.AppResources.Styles.Labels.Black15Light,
                AutomationId = $"{GetType().Name}__endTimeLabel"
            };
        }

        /// <inheritdoc />
        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Children are added as (view, column, row): name and position fill column 0 in rows 0
            // and 1, and the two times fill column 1. Both rows are auto height, so the cell
            // height follows the text.
            View = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowSpacing = 2.DeviceValue(),
                ColumnSpacing = 4.DeviceValue(),
                Children =
                {
                    {_nameLabel, 0, 0},
                    {_positionLabel, 0, 1},
                    {_startTimeLabel, 1, 0},
                    {_endTimeLabel, 1, 1}
                }
            };
        }

        /// <inheritdoc />
        protected override void AddBindings()
        {
            base.AddBindings();

            // The times are bound as ready text properties, so this cell does no time formatting
            // of its own.
            _nameLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Name));
            _positionLabel.SetBinding(Label.TextProperty, nameof(ViewModel.PositionName));
            _startTimeLabel.SetBinding(Label.TextProperty, nameof(ViewModel.StartTimeText));
            _endTimeLabel.SetBinding(Label.TextProperty, nameof(ViewModel.EndTimeText));
        }

        /// <inheritdoc />
        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            // Clears exactly the four text bindings set in AddBindings.
            _nameLabel.RemoveBinding(Label.TextProperty);
            _positionLabel.RemoveBinding(Label.TextProperty);
            _startTimeLabel.RemoveBinding(Label.TextProperty);
            _endTimeLabel.RemoveBinding(Label.TextProperty);
        }
    }
}
