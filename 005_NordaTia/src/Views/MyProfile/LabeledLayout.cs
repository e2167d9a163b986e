/*
 * Builds a profile row that stacks an optional caption label, an error label and a
 * subclass-supplied ContentView in the same top grid cell, with a separator in an auto-height row
 * below. Initialize creates the grid and labels, so it must run before BuildLayout places them. A
 * subclass has to set ContentView before BuildLayout, or the view is never added. The view model
 * drives the visibility of both labels and the opacity of all three views, and RemoveBindings
 * undoes each binding that AddBindings sets.
 */
using NordaTia.CustomControls;
using Xamarin.Forms;
using static NordaTia.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using static Common.Resources.AppResources.Constants;
using static Common.Infrastructure.Extensions.DeviceExtensions;
using NordaTia.ViewModels.MyProfile;

namespace NordaTia.Views.MyProfile
{
    public class LabeledLayout<TViewModel> : BaseRowView<TViewModel>
        where TViewModel : LabeledLayoutViewModel
    {
        /// <summary>
        /// Top inset for the grid, one of two values picked by OnDevice, so the overlapping labels
        /// and content sit below the row's upper edge.
        /// </summary>
        protected readonly int TopPadding = OnDevice(6, 9);

        /// <summary>
        /// Optional body of the row, set by a subclass; when it is null the row shows only the
        /// labels and separator, and the null checks in the binding methods skip it.
        /// </summary>
        protected View ContentView;

        private Grid _contentGrid;
        private ExtendedLabel _errorLabel;
        private ExtendedLabel _label;
        public override void Initialize()
        {
            base.Initialize();

            // Row 0 takes all the height left after row 1, which sizes itself to the separator.
            _contentGrid = new Grid
            {
                HeightRequest = Constants.RowHeight,
                BackgroundColor = Color.White,
                Padding = new Thickness{Top = TopPadding},
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };

            _errorLabel = new ExtendedLabel
            {
                Margin = new Thickness { Left = HorizontalPadding },
                IsVisible = false
            };

            _label = new ExtendedLabel
            {
                Margin = new Thickness {Left = HorizontalPadding},
                IsVisible = false
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // Both labels and ContentView share cell (0,0); which one shows depends on the bound
            // visibility flags.
            _contentGrid.Children.Add(_errorLabel, 0, 0);
            _contentGrid.Children.Add(_label, 0, 0);

            if (ContentView != null)
            {
                _contentGrid.Children.Add(ContentView, 0, 0);
            }

            _contentGrid.Children.Add (new SeparatorView (), 0, 1);

            Content = _contentGrid;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _label.SetStyle(Styles.MyProfile.SmallNameLabel);

            _errorLabel.SetStyle(Styles.MyProfile.ErrorLabel);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            // One converter instance serves all three opacity bindings, so disabling the row dims
            // the labels and the content alike.
            var converter = new DisableOpacityConverter();

            _label.SetBinding(Label.TextProperty, nameof(ViewModel.LabelText));
            _label.SetBinding(IsVisibleProperty, nameof(ViewModel.IsLabelVisible));
            _label.SetBinding(OpacityProperty, nameof(ViewModel.IsEnabled), converter: converter);

            _errorLabel.SetBinding(Label.TextProperty, nameof(ViewModel.ErrorText));
            _errorLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsErrorVisible));
            _errorLabel.SetBinding(OpacityProperty, nameof(ViewModel.IsEnabled), converter: converter);

            ContentView?.SetBinding(OpacityProperty, nameof(ViewModel.IsEnabled), converter: converter);
        }

        public override void RemoveBindings()
        {
            ContentView?.RemoveBinding(OpacityProperty);

            _errorLabel.RemoveBinding(OpacityProperty);
            _errorLabel.RemoveBinding(IsVisibleProperty);
            _errorLabel.RemoveBinding(Label.TextProperty);

            _label.RemoveBinding(OpacityProperty);
            _label.RemoveBinding(IsVisibleProperty);
            _label.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
    }
}
