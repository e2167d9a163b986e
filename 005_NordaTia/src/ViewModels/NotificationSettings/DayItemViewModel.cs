/*
 * Shows one weekday as a checkable item: the underlying Model is cast to DayOfWeek to get the
 * day's name in the current culture, and to int to get its Id.
 */
using System;
using System.Globalization;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.NotificationSettings
{
    public class DayItemViewModel : CheckableItemViewModel
    {
        public override string Text => CultureInfo.CurrentCulture.DateTimeFormat.GetDayName((DayOfWeek) Model);

        public override long Id => (int) Model;
    }
}
