/*
 * Renders one selectable list row: a label bound to DisplayValue, a tick image shown while
 * IsSelected is true, and a separator in a 1-unit-high bottom row shown while NeedShowSeparator is
 * true. Initialize creates the controls, and BuildLayout, SetBindings and ApplyStyles all use the
 * fields it sets, so it has to run first. A tap anywhere on the row runs SelectCommand.
 * StartDatePage uses this cell as its item template.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using NordaTia.Resources;
using NordaTia.ViewModels.Availability;
using Xamarin.Forms;

namespace NordaTia.Pages.Availability
{
    public class DateTimeItemCell : BaseCell<DateTimeItemViewModel>
    {
        private ExtendedLabel _dateLabel;
        private Image _selectionImage;
        private TapGestureRecognizer _taGestureRecognizer;
        private SeparatorView _separatorView;

        protected override void Initialize()
        {
            base.Initialize();

            // Attached to the whole grid in BuildLayout, so a tap on the padding or the empty
            // middle of the row also runs the command, not just a tap on the label or tick.
            _taGestureRecognizer = new TapGestureRecognizer();

            _dateLabel = new ExtendedLabel
            {
                VerticalTextAlignment = TextAlignment.Center
            };

            _selectionImage = new Image
            {
                Source = ImageSource.FromFile("tick"),
                HeightRequest = 10.OnDevice(),
                WidthRequest = 13.OnDevice(),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness
                {
                    Right = 15.OnDevice()
                }
            };

            _separatorView = new SeparatorView(SeparatorView.Orientation.Vertical);
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The label column takes the remaining width and the tick column only its own width;
            // the content row fills the height above a 1-unit row kept for the separator.
            var mainLayout = new Grid
            {
                GestureRecognizers =
                {
                    _taGestureRecognizer
                },
                BackgroundColor = Color.White,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(20.DeviceValue(), 0),
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        Height = GridLength.Star
                    },
                    new RowDefinition
                    {
                        Height = new GridLength(1)
                    },
                }
            };

            // Children.Add takes left, right, top and bottom with right and bottom exclusive:
            // label in column 0 of row 0, tick in column 1 of row 0, separator across both columns
            // in row 1.
            mainLayout.Children.Add(_dateLabel, 0, 1, 0, 1);
            mainLayout.Children.Add(_selectionImage, 1, 2, 0, 1);
            mainLayout.Children.Add(_separatorView, 0, 2, 1, 2);

            View = mainLayout;
            // The chained assignment gives the cell Height and the view HeightRequest the same
            // value, so a list with uneven rows sizes each row to it.
            Height = View.HeightRequest = 49.DeviceValue();
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            // StartDatePage's list recycles cells across items, so all per-item state must reach
            // the controls through these bindings and never be set on them in code.
            _dateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.DisplayValue));
            _selectionImage.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.IsSelected));
            _taGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.SelectCommand));
            _separatorView.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.NeedShowSeparator));
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _dateLabel.SetStyle(AppResources.Styles.Labels.Black15);
        }
    }
}
