/*
 * Group header cell for My Time lists; it shows the group's Title in a small gray label centered
 * at the bottom of a row 40.DeviceValue() high. Initialize disables the cell, AddBindings adds the
 * label binding, and RemoveBindings takes it off again.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.ViewModels.MyTime;
using NordaTia.Resources;
using Xamarin.Forms;
namespace NordaTia.Views.MyTime
{
    public class SectionHeaderCell : BaseCell<MyTimeGroupHeaderViewModel>
    {
        private Label _label;
        protected override void Initialize()
        {
            base.Initialize();
            // The cell is disabled so the list does not treat taps on the header as item
            // selection.
            IsEnabled = false;
            _label = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                Margin = 6.DeviceValue(),
                Style = AppResources.Styles.Labels.Gray12
            };
        }
        protected override void BuildLayout()
        {
            base.BuildLayout();
            Height = 40.DeviceValue();
            View = new ContentView
            {
                HeightRequest = Height,
                Content = _label
            };
        }
        protected override void AddBindings()
        {
            base.AddBindings();
            _ = _label.SetBinding(Label.TextProperty, nameof(MyTimeGroupHeaderViewModel.Title));
        }
        protected override void RemoveBindings()
        {
            base.RemoveBindings();
            _label.RemoveBinding(Label.TextProperty);
        }
    }
}
