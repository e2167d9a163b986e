/*
 * Request body submitting a week of default availabilities together with the date they start from.
 */
using System;
using System.Collections.Generic;
using NordaTia.Api.Models.MyTime;

namespace NordaTia.Api.Models.Availability
{
    public class SubmitDefaultAvailabilityRequestModel
    {
        public List<DefaultAvailabilityApiModel> AvailabilitiesForWeek { get; set; }
        public DateTime AvailabilityStartDate { get; set; }
    }
}
