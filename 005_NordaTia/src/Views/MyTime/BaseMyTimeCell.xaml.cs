/*
 * Lays out the shared My Time list row: a swipe cell whose visible area is a three-column grid.
 * The columns hold a time interval, a thin vertical separator and a content slot that subclasses
 * fill through the View property. The time interval, enabled state and top separator bind to a
 * BaseMyTimeItemViewModel, and Initialize turns on the bottom separator. Disabling the cell fades
 * all three columns instead of hiding them.
 */
using Common.Infrastructure.Extensions;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using NordaTia.Resources;
using NordaTia.ViewModels.MyTime;
using NordaTia.Views.Shared;
using Xamarin.Forms;
namespace NordaTia.Views.MyTime
{
    public abstract class BaseMyTimeCell<TViewModel> : SwipeCell<TViewModel> where TViewModel : BaseMyTimeItemViewModel
    {
        private TimeIntervalView _timeIntervalView;
        private ContentView _contentView;
        private Grid _grid;
        private SeparatorView _separator;
        /// <summary>
        /// This hides the base View, so a subclass that assigns View fills only the third grid
        /// column, while the actual cell view goes through base.View in BuildLayout. Before
        /// Initialize runs, _contentView is null and any use of this property fails.
        /// </summary>
        public new View View
        {
            get => _contentView.Content;
            set => _contentView.Content = value;
        }
        /// <summary>
        /// This write-only setter passes straight to the separator, so it works only after
        /// Initialize has created it.
        /// </summary>
        protected Color SeparatorColor { set => _separator.Color = value; }
        protected override void Initialize()
        {
            base.Initialize();
            HasBottomSeparator = true;
            // The Auto column sizes itself to this 2.DeviceValue()-wide divider.
            _separator = new SeparatorView(SeparatorView.Orientation.Vertical) { WidthRequest = 2.DeviceValue() };
            _timeIntervalView = new TimeIntervalView()
            {
                Margin = new Thickness { Left = Common.Resources.AppResources.Constants.HorizontalPadding },
                VerticalOptions = LayoutOptions.Center
            };
            _contentView = new ContentView();
            // The time area has a fixed width, the separator sits in an Auto column, and the star
            // column gives all remaining width to the subclass content.
            _grid = new Grid
            {
                HeightRequest = Height,
                BackgroundColor = Color.White,
                RowSpacing = 0,
                ColumnSpacing = 8.DeviceValue(),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = AppResources.Constants.TimeAreaWidth },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            _grid.Children.Add(_timeIntervalView, 0, 0);
            _grid.Children.Add(_separator, 1, 0);
            _grid.Children.Add(_contentView, 2, 0);
        }
        protected override void BuildLayout()
        {
            base.BuildLayout();
            // Height is set before it is copied into the wrapper's HeightRequest, fixing the row
            // at 60.OnDevice().
            Height = 60.OnDevice();
            // Assigning base.View skips the hiding View property above, which would otherwise put
            // the grid inside its own content slot.
            base.View = new ContentView
            {
                HeightRequest = Height,
                BackgroundColor = Color.White,
                Content = _grid
            };
        }
        protected override void AddBindings()
        {
            base.AddBindings();
            _ = _timeIntervalView.SetBinding(TimeIntervalView.StartTimeProperty, nameof(BaseMyTimeItemViewModel.StartTime));
            _ = _timeIntervalView.SetBinding(TimeIntervalView.EndTimeProperty, nameof(BaseMyTimeItemViewModel.EndTime));
            _ = _timeIntervalView.SetBinding(TimeIntervalView.IsAllDayProperty, nameof(BaseMyTimeItemViewModel.IsAllDay));
            _ = this.SetBinding(Cell.IsEnabledProperty, nameof(BaseMyTimeItemViewModel.IsEnabled));
            // Only the item flagged IsFirst draws a top separator, since every row already draws a
            // bottom one.
            _ = this.SetBinding(HasTopSeparatorProperty, nameof(BaseMyTimeItemViewModel.IsFirst));
        }
        protected override void RemoveBindings()
        {
            base.RemoveBindings();
            _timeIntervalView.RemoveBinding(TimeIntervalView.StartTimeProperty);
            _timeIntervalView.RemoveBinding(TimeIntervalView.EndTimeProperty);
            _timeIntervalView.RemoveBinding(TimeIntervalView.IsAllDayProperty);
            RemoveBinding(Cell.IsEnabledProperty);
            RemoveBinding(HasTopSeparatorProperty);
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // When disabled, each column gets opacity 0.3 instead of 1.0, rather than the whole
            // cell fading. This reruns on every IsEnabled change, including those that come
            // through the binding.
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                _timeIntervalView.Opacity = IsEnabled ? 1.0 : 0.3;
                _separator.Opacity = IsEnabled ? 1.0 : 0.3;
                _contentView.Opacity = IsEnabled ? 1.0 : 0.3;
            }
        }
    }
}
