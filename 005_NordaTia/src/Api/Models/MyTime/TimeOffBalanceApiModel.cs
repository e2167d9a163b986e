/*
 * One paid-time-off balance line: an amount with its description.
 */
namespace NordaTia.Api.Models.MyTime
{
    public class TimeOffBalanceApiModel
    {
        public double Amount { get; set; }
        public string Description { get; set; }
    }
}
