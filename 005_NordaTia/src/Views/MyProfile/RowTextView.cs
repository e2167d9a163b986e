/*
 * Displays a read-only value in a labelled row. A single-line label, truncated at the end when too
 * long, becomes the LabeledLayout content and shows the view model's Text. Its binding is added
 * and removed alongside the base class bindings.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using static Common.Resources.AppResources;
using static NordaTia.Resources.AppResources.Colors;
using static NordaTia.Resources.AppResources.Styles;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using NordaTia.CustomControls;

namespace NordaTia.Views.MyProfile
{
    public class RowTextView : LabeledLayout<RowTextViewModel>
    {
        private ExtendedLabel _label;

        public override void Initialize()
        {
            base.Initialize();

            // The label must exist before ApplyStyles and AddBindings, which both use it.
            _label = new ExtendedLabel
            {
                Margin = new Thickness(Constants.HorizontalPadding, 0),
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            ContentView = _label;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _label.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.ValueLabel);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _label.SetBinding(Label.TextProperty, nameof(RowTextViewModel.Text));
        }

        public override void RemoveBindings()
        {
            base.RemoveBindings();

            _label.RemoveBinding(Label.TextProperty);
        }
    }
}
