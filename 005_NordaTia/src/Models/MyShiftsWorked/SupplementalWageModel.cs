/*
 * A supplemental wage tied to a shift by ShiftId. Hours and LumpSum are both nullable, so either
 * may be absent.
 */
namespace NordaTia.Models.MyShiftsWorked
{
    public class SupplementalWageModel
    {
        public string Description { get; set; }

        public double? Hours { get; set; }

        public long ShiftId { get; set; }

        public string LocationName { get; set; }

        public double? LumpSum { get; set; }

        public string PositionName { get; set; }
    }
}
