/*
 * Employee data for a swap: ID, names, shift count and an overlap flag.
 */
namespace NordaTia.Models
{
    public class SwapEmployeeModel
    {
        public long Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long ShiftCount { get; set; }

        public bool HasOverlappingNotAvailableTime { get; set; }

        /// <summary>
        /// Null parts concatenate as empty text, so FirstName "Ann" with a null LastName gives "Ann
        /// ".
        /// </summary>
        public string Name => FirstName + " " + LastName;
    }
}
