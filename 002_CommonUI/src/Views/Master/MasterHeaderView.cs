/*
 * Builds the master menu header: a user-name line above a row holding a location icon and a
 * location name. All three controls take their values from bindings to the view model. The indent
 * and spacing are derived from two device-dependent sizes, so the name text lines up with the
 * location text. RemoveBindings clears the bindings in the reverse order of AddBindings and calls
 * the base class last.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.Master;
using Xamarin.Forms;
using static Common.Resources.AppResources;

namespace Common.UI.Views.Master
{
    public class MasterHeaderView : BaseView
    {
        /// <summary>
        /// Side length of the square location icon.
        /// </summary>
        private readonly int _imageLength = DeviceExtensions.OnDevice(15, 20);
        /// <summary>
        /// Used as the outer horizontal padding, the vertical gap between the rows and the gap
        /// between the icon and the location name.
        /// </summary>
        private readonly int _spacing = DeviceExtensions.OnDevice(8, 6);

        private ExtendedLabel _userNameLabel;
        private ExtendedLabel _locationNameLabel;
        private Image _locationImage;

        public override void Initialize()
        {
            // The left margin equals the icon width plus the row spacing, so the name starts where
            // the location text starts. For example, with 15 and 8 the margin is 23: a 15-wide
            // icon, then an 8 gap, puts the location label at 23 as well.
            _userNameLabel = new ExtendedLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(_imageLength + _spacing, 0, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation
            };

            // Long names are cut off at the end, not wrapped, so the header keeps its height.
            _locationNameLabel = new ExtendedLabel()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            _locationImage = new Image()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = _imageLength,
                HeightRequest = _imageLength
            };
        }

        public override void BuildLayout()
        {
            // Top padding of 40 and bottom padding of 15, with _spacing on both sides, inset both
            // rows equally.
            StackLayout rootLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(_spacing, 40, _spacing, 15),
                Spacing = _spacing,
                Children =
                {
                    _userNameLabel,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = _spacing,
                        Children =
                        {
                            _locationImage,
                            _locationNameLabel
                        }
                    }
                }
            };

            Content = rootLayout;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _userNameLabel.SetStyle(AppResources.Styles.MasterLabelStyle);
            _locationNameLabel.SetStyle(AppResources.Styles.MasterLocationNameLabelStyle);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            // The paths resolve against the binding context; nameof only checks that the names
            // exist on MasterPageViewModel.
            _userNameLabel.SetBinding(Label.TextProperty, nameof(MasterPageViewModel.UserName));
            _locationNameLabel.SetBinding(Label.TextProperty, nameof(MasterPageViewModel.LocationName));
            _locationImage.SetBinding(Image.SourceProperty, nameof(MasterPageViewModel.LocationImage));
        }

        public override void RemoveBindings()
        {
            _locationImage.RemoveBinding(Image.SourceProperty);

            _locationNameLabel.RemoveBinding(Label.TextProperty);

            _userNameLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
    }
}
