/*
 * Backs the row that shows the chosen availability type. Setting AvalabilityType derives the
 * colour, display text and border in one step. The colour and text raise their own notifications
 * through SetProperty, while BorderColor has a private setter and is announced by hand.
 * SelectedCommand is assigned by the owning page.
 */
using System.Windows.Input;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime.AddAvalability
{
    public class AvailabilityTypeRowViewModel : BaseRowViewModel
    {
        private string _rowTitle;
        private Color _avalabilityColor;
        private string _avalabilityString;
        private AvailabilityType _availabilityType;

        public ICommand SelectedCommand
        {
            get; set;
        }

        public string RowTitle
        {
            get => _rowTitle;
            set => SetProperty(ref _rowTitle, value);
        }

        public Color AvalabilityColor
        {
            get => _avalabilityColor;
            set => SetProperty(ref _avalabilityColor, value);
        }

        public Color BorderColor
        {
            get;
            private set;
        }

        public string AvalabilityString
        {
            get => _avalabilityString;
            set => SetProperty(ref _avalabilityString, value);
        }

        public Common.Resources.AppResources.LabelStyle AvailabilytyNameStyle => Resources.AppResources.Styles.AvalabilityStyles.AvalabilityTypeRowStyle;

        public AvailabilityType AvalabilityType
        {
            get => _availabilityType;
            set
            {
                _availabilityType = value;
                AvalabilityColor = _availabilityType.GetColor();
                AvalabilityString = _availabilityType.ToUIString();
                // Only Available gets the gray border; every other type gets a transparent one.
                BorderColor = _availabilityType == AvailabilityType.Available ? Colors.Calendar.PastBorderGray : Color.Transparent;
                OnPropertyChanged(nameof(BorderColor));
            }
        }
    }
}
