/*
 * Renders one coworker row as a truncated name, a map pin and a forward arrow in a three-column
 * grid, bound to a CoworkerItemViewModel. The name's text and color, the pin's visibility and the
 * command of the inherited tap recognizer all come from the view model, and RemoveBindings clears
 * them again.
 */
using Common.Infrastructure.Converters;
using Common.UI.Converters;
using Common.UI.CustomControls;
using static NordaTia.Resources.AppResources.Colors;
using NordaTia.ViewModels.CoWorkers;
using NordaTia.Views.Shared;
using Xamarin.Forms;
using Common.Infrastructure.Extensions;

namespace NordaTia.Views.CoWorkers
{
    /// <inheritdoc cref="BaseItemCell{T}" />
    /// <summary>
    ///     Coworker item cell.
    /// </summary>
    public class CoworkerItemCell : BaseItemCell<CoworkerItemViewModel>
    {
        private Label _nameLabel;
        private Image _mapPinImage;
        private Image _arrowImage;

        /// <inheritdoc />
        protected override void Initialize()
        {
            base.Initialize();

            // Tail truncation keeps a long name on one line inside the star column, so the pin and
            // the arrow stay visible.
            _nameLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = Resources.AppResources.Styles.Labels.ListItemTitle,
                AutomationId = $"{GetType().Name}__nameLabel"
            };

            // Each AutomationId is prefixed with the runtime type name, so the ids stay distinct
            // per cell type.
            _mapPinImage = new Image
            {
                Source = ImageSource.FromFile("map_pin"),
                AutomationId = $"{GetType().Name}__mapPinImage"
            };

            _arrowImage = new Image
            {
                HeightRequest = Resources.AppResources.Constants.ArrowImageSize,
                Source = ImageSource.FromFile("forward_arrow"),
                AutomationId = $"{GetType().Name}__arrowImage"
            };
        }

        /// <inheritdoc />
        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The star column takes all the width left after the two auto columns, so the name
            // shrinks before the images do.
            View = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = GridLength.Auto}
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Star}
                },
                ColumnSpacing = 6.DeviceValue(),
                Children =
                {
                    { _nameLabel, 0, 0 },
                    { _mapPinImage, 1, 0 },
                    { _arrowImage, 2, 0 }
                }
            };
        }

        /// <inheritdoc />
        protected override void AddBindings()
        {
            base.AddBindings();

            _nameLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Name));
            // The converter maps IsAvailable to a color: true gives the ListItemTitle style's text
            // color, and false gives AppColors.Red, so unavailable coworkers stand out.
            _nameLabel.SetBinding(Label.TextColorProperty,
                                   nameof(ViewModel.IsAvailable),
                                   converter: new GenericValueConverter<bool, Color>(isAvailable => isAvailable
                                                                                    ? Resources.AppResources
                                                                                               .Styles.Labels
                                                                                               .ListItemTitle
                                                                                               .Text
                                                                                    : AppColors.Red));

            // InverseBooleanConverter flips the flag: IsPrimaryLocation true hides the pin, and
            // false shows it.
            _mapPinImage.SetBinding(IsVisibleProperty, nameof(ViewModel.IsPrimaryLocation),
                                    converter: new InverseBooleanConverter());

            // TapGestureRecognizer is inherited from BaseItemCell; this binds its command to the
            // view model's Command.
            TapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.Command));
        }

        /// <inheritdoc />
        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            // Clears the bindings set in AddBindings, so the labels, the image and the recognizer
            // no longer follow the view model.
            _nameLabel.RemoveBinding(Label.TextProperty);
            _nameLabel.RemoveBinding(Label.TextColorProperty);
            _mapPinImage.RemoveBinding(IsVisibleProperty);
            _mapPinImage.RemoveBinding(IsVisibleProperty);

            TapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
        }
    }
}
