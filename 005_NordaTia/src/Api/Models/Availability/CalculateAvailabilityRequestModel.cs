/*
 * Request body pairing the current default availabilities with one new pending entry, for an
 * availability calculation.
 */
using System.Collections.Generic;
using NordaTia.Api.Models.MyTime;

namespace NordaTia.Api.Models.Availability
{
    public class CalculateAvailabilityRequestModel
    {
        public IList<DefaultAvailabilityApiModel> CurrentAvailabilitiesList { get; set; }
        public DefaultAvailabilityApiModel NewPendingAvailability { get; set; }
    }
}
