/*
 * A time-off balance: an amount and its description.
 */
namespace NordaTia.Models.MyTime
{
    public class TimeOffBalanceModel
    {
        public double Amount { get; set; }

        public string Description { get; set; }
    }
}
