/*
 * Draws one selectable country row: name and code side by side, a tick image shown only for the
 * selected country, and a separator line underneath. Initialize sets a fixed height and creates
 * the controls, and BuildLayout puts them in row 0 of a grid above a horizontal SeparatorView in
 * row 1. ApplyStyles styles the name as a title and the code as inactive text, and AddBindings
 * ties them to a CountryItemViewModel.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.ContactInformation;
using Xamarin.Forms;

namespace NordaTia.Views.ContactInformation
{
    /// <inheritdoc />
    /// <summary>
    ///     Country cell.
    /// </summary>
    public class CountryItemCell : BaseCell<CountryItemViewModel>
    {
        /// <summary>
        /// Static, so the tick size is computed once and used for both its width and its height.
        /// </summary>
        private static readonly int TickSize = 12.DeviceValue();

        private ExtendedLabel _nameLabel;
        private ExtendedLabel _codeLabel;
        private Image _tickImage;

        /// <inheritdoc />
        protected override void Initialize()
        {
            base.Initialize();

            // A fixed height, the same for every country row, matching the value
            // CountryGroupHeaderCell uses for its headers.
            Height = 50.DeviceValue();

            _nameLabel = new ExtendedLabel { VerticalOptions = LayoutOptions.Center };
            // The code label expands to fill the width left in the row, which pushes the tick
            // image to the right end.
            _codeLabel = new ExtendedLabel { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            
            _tickImage = new Image
            {
                WidthRequest = TickSize,
                HeightRequest = TickSize,
                HorizontalOptions = LayoutOptions.End,
                Margin = 16.OnDevice(24),
                Source = ImageSource.FromFile("tick")
            };
        }

        /// <inheritdoc />
        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Row 0 is star height and takes the space left after the auto-height separator row;
            // RowSpacing 0 keeps the separator directly under the content.
            View = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = 0,
                Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                Children =
                {
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                _nameLabel,
                                _codeLabel,
                                _tickImage
                            }
                        }, 0, 0
                    },
                    {
                        new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 1
                    }
                }
            };
        }

        /// <inheritdoc />
        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _nameLabel.SetStyle(NordaTia.Resources.AppResources.Styles.Labels.ListItemTitle);
            _codeLabel.SetStyle(NordaTia.Resources.AppResources.Styles.Labels.ListItemTitleInactive);
        }

        /// <inheritdoc />
        protected override void AddBindings()
        {
            base.AddBindings();

            _nameLabel.SetBinding(Label.TextProperty, nameof(CountryItemViewModel.Name));
            _codeLabel.SetBinding(Label.TextProperty, nameof(CountryItemViewModel.Code));
            // IsSelected drives the tick's visibility directly, with no converter: true shows it,
            // and false hides it.
            _tickImage.SetBinding(IsVisibleProperty, nameof(CountryItemViewModel.IsSelected));
        }

        /// <inheritdoc />
        protected override void RemoveBindings()
        {
            _nameLabel.RemoveBinding(Label.TextProperty);
            _codeLabel.RemoveBinding(Label.TextProperty);
            _tickImage.RemoveBinding(IsVisibleProperty);

            base.RemoveBindings();
        }
    }
}
