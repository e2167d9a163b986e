/*
 * A BaseView subclass with only an empty parameterless constructor and no layout of its own.
 */
using Common.Infrastructure;
using Common.UI.Views;
using NordaTia.Infrastructure.Extensions;
using NordaTia.ViewModels.Availability;
using NordaTia.Views.MyTime.Calendar.Month;
using Xamarin.Forms;

namespace NordaTia.Views.Calendar
{
    public class CalendarModeView : BaseView
    {
        public CalendarModeView()
        {
        }
    }
}
