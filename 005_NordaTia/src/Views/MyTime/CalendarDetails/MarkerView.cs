/*
 * MarkerView lays out the label and round view it inherits from AvailabilityTypeView side by side.
 * MarkerBindable wraps one MarkerView so it can be bound to a MarkerViewModel, and the calendar
 * cells create one MarkerBindable for each marker they show.
 */
using Common.Infrastructure.Extensions;
using Common.UI.Views;
using NordaTia.ViewModels.MyTime.Calendar;
using NordaTia.Views.MyTime.AddAvalability;
using Xamarin.Forms;

namespace NordaTia.Views.MyTime.CalendarDetails
{
    public class MarkerView : AvailabilityTypeView
    {
        public override void Initialize()
        {
            base.Initialize();

            // Label comes first, so the name sits to the left of the round view, with 10
            // device-scaled units between them.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = DeviceExtensions.OnDevice(10),
                Children =
                {
                    Label,
                    RoundView
                }
            };
        }
    }

    public class MarkerBindable : BaseView<MarkerViewModel>
    {
        private MarkerView _marker;

        public override void Initialize()
        {
            _marker = new MarkerView();

            // The marker is added to Subviews before base.Initialize is called, so it is already
            // registered when the base implementation runs.
            Subviews.Add(_marker);
            base.Initialize();
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            Content = _marker;
        }

        public override void AddBindings()
        {
            base.AddBindings();

            // Each of these five bindable properties of the marker takes its value from the
            // matching MarkerViewModel property, including the Style and the round view's content.
            _marker.SetBinding(AvailabilityTypeView.NameProperty, nameof(MarkerViewModel.Name));
            _marker.SetBinding(AvailabilityTypeView.RoundColorProperty, nameof(MarkerViewModel.Color));
            _marker.SetBinding(AvailabilityTypeView.StyleProperty, nameof(MarkerViewModel.Style));
            _marker.SetBinding(AvailabilityTypeView.RoundBorderColorProperty, nameof(MarkerViewModel.BorderColor));
            _marker.SetBinding(AvailabilityTypeView.RoundViewContentProperty, nameof(MarkerViewModel.Content));
        }
    }
}
