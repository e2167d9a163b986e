/*
 * One selectable entry in the availability types list. Setting AvailabilityType fills the
 * private-set name, colour and border, and raises their notifications only after all three are
 * assigned, so each notification already sees all the new values. Selected is toggled by the list
 * page, and SelectCommand is assigned from outside.
 */
using System.Windows.Input;
using Common.ViewModels;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime.AddAvalability
{
    public class AvailabilityViewModel : BaseViewModel
    {
        private bool _selected;
        private AvailabilityType _availabilityType;

        public ICommand SelectCommand { get; set; }

        public string AvailabilityName { get; private set; }
        public Color Color { get; private set; }
        public Color BorderColor { get; private set; }

        public Common.Resources.AppResources.LabelStyle AvailabilytyNameStyle => Resources.AppResources.Styles.AvalabilityStyles.AvalabilityTypeStyle;

        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        public AvailabilityType AvailabilityType
        {
            get => _availabilityType;
            set
            {
                _availabilityType = value;
                AvailabilityName = _availabilityType.ToUIString();
                Color = _availabilityType.GetColor();
                // Gray border only for Available and transparent otherwise, the same rule the row
                // view model uses.
                BorderColor = _availabilityType == AvailabilityType.Available ? Colors.Calendar.PastBorderGray : Color.Transparent;
                OnPropertyChanged(nameof(AvailabilityName));
                OnPropertyChanged(nameof(Color));
                OnPropertyChanged(nameof(BorderColor));
            }
        }
    }
}
