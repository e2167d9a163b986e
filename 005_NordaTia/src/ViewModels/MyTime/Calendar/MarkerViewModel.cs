/*
 * Data holder for a calendar marker: content, name, fill and border colors, plus a label style
 * that defaults to the calendar-details marker style from NordaTia's resources.
 */
using static Common.Resources.AppResources;
using Common.ViewModels;
using static NordaTia.Resources.AppResources;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime.Calendar
{
    public class MarkerViewModel : BaseViewModel
    {
        public string Content { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }
        public Color BorderColor { get; set; }
        public LabelStyle Style { get; set; } = NordaTia.Resources.AppResources.Styles.MyTime.CalendarDetailsMarkerStyle;
    }
}
