/*
 * Turns the validation flags of a time-off request result into one localized error message, and
 * lists the blackout dates when those apply.
 */
using NordaTia.Models.MyTime;
using NordaTia.Resources.Multilingual;
using System.Collections.Generic;

namespace NordaTia.Infrastructure.Helpers
{
    public static class TimeOffRequestHelper
    {
        private const string TimesSeparator = ", ";

        /// <summary>
        /// The checks run in a fixed order, and each later match overwrites the earlier one, so
        /// only one message is returned. Blackout wins over an existing shift, which wins over the
        /// max-date check. With no flag set the result is an empty string.
        /// </summary>
        public static string ProcessServiceErrorText(TimeOffRequestDataModel timeOffDataModel)
        {
            var error = string.Empty;

            if (timeOffDataModel.RequestIntervalAfterMaxDate)
            {
                error = Labels.RequestIntervalAfterMaxDateMessage;
            }

            if (timeOffDataModel.RequestFallsOnExistingShift == true)
            {
                error = Labels.RequestFallsOnExistingShiftMessage;
            }

            if (timeOffDataModel.RequestFallsOnBlackoutDate == true)
            {
                error = $"{Labels.RequestFallsOnBlackoutDateMessage} {GenerateBlackoutDatesMessage(timeOffDataModel.BlackoutIntervals)}";
            }

            return error;
        }

        private static string GenerateBlackoutDatesMessage(IList<BlackoutInterval> blackoutIntervals)
        {
            var blackoutMessage = string.Empty;

            for (int i = 0; i < blackoutIntervals.Count; i++)
            {
                var interval = blackoutIntervals[i];

                // An interval counts as one day when it starts and ends on the same date, or ends
                // in hour zero of the next date. E.g. day D 09:00 to day D+1 00:00 shows only the
                // start date, while an interval spanning two full days shows both dates with
                // times.
                var isTheSameDay = interval.StartDateTime.Date == interval.EndDateTime.Date ||
                    (interval.EndDateTime.TimeOfDay.Hours == 0 && interval.StartDateTime.Date.AddDays(1) == interval.EndDateTime.Date);

                if (isTheSameDay)
                {
                    blackoutMessage += interval.StartDateTime.ToString("d");
                }
                else
                {
                    blackoutMessage += $"{interval.StartDateTime.ToString("d")} {interval.StartDateTime.ToString("t")} - {interval.EndDateTime.ToString("d")} {interval.EndDateTime.ToString("t")}";
                }

                // The separator goes only between entries, so the list has no trailing comma.
                if (i != blackoutIntervals.Count - 1)
                {
                    blackoutMessage += TimesSeparator;
                }
            }

            return blackoutMessage;
        }
    }
}
