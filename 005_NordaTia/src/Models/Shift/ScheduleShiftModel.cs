/*
 * Extends ShiftModel with an employee ID, flags for offer, swap and take-back buttons, and a
 * ShiftStatus value.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Models.Shift
{
    public class ScheduleShiftModel : ShiftModel
    {
        public long EmployeeId { get; set; }

        public bool DisplayOfferButton { get; set; }

        public bool DisplaySwapButton { get; set; }

        public bool DisplayTakeBackButton { get; set; }

        public ShiftStatus Status { get; set; }
    }
}
