/*
 * Extends the menu label row with a switch whose toggled state is bound to the item's IsEnabled.
 * The switch is added after the label in Initialize, and its binding is removed before the base
 * label bindings.
 */
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.ViewModels.Master;
using Xamarin.Forms;

namespace Common.UI.Views.Master.OptionCells
{
    public class SwitchCellContent : LabelCellContent
    {
        #region Private Fields

        private ExtendedSwitch _switch;

        #endregion

        #region Base Overrides

        public override void AddBindings()
        {
            base.AddBindings();
            _switch.SetBinding(Switch.IsToggledProperty, nameof(SwitchOptionCellViewModel.IsEnabled));
        }

        public override void RemoveBindings()
        {
            _switch.RemoveBinding(Switch.IsToggledProperty);
            base.RemoveBindings();
        }

        protected override void Initialize()
        {
            base.Initialize();

            // EndAndExpand takes the free horizontal space and pushes the switch to the right end
            // of the row.
            _switch = new ExtendedSwitch
            {
                OnTintColor = AppResources.Colors.AppMainColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            Children.Add(_switch);
        }

        #endregion
    }
}
