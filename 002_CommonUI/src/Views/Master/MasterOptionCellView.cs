/*
 * A menu list cell that shows one styled text label, indented twice the standard horizontal
 * padding and bound to the item's Text. Dispose drops the label reference before the base cell
 * disposes.
 */
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.Master;
using Xamarin.Forms;

namespace Common.UI.Views.Master
{
    public class MasterOptionCellView : ExtendedCell
    {
        private ExtendedLabel _textLabel;

        public override void Dispose()
        {
            _textLabel = null;
            base.Dispose();
        }

        protected override void Initialize()
        {
            _textLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
        }

        protected override void BuildLayout()
        {
            // Twice the horizontal padding sets this cell's text further in than the standard
            // padding.
            View = new ContentView
            {
                Padding = new Thickness
                {
                    Left = AppResources.Constants.HorizontalPadding * 2
                },
                Content = _textLabel
            };
        }

        protected override void ApplyStyles()
        {
            _textLabel.SetStyle(AppResources.Styles.MasterLabelStyle);
        }

        protected override void AddBindings()
        {
            // Resolves against the cell's binding context, expected to expose Text as
            // MasterOptionCellViewModel does.
            _textLabel.SetBinding(Label.TextProperty, nameof(MasterOptionCellViewModel.Text));
        }

        protected override void RemoveBindings()
        {
            _textLabel.RemoveBinding(Label.TextProperty);
        }
    }
}
