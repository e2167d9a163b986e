/*
 * Sums the hours and lump-sum pay of a worked day and builds the review text shown before
 * approval. Missing location, shift or wage lists count as zero.
 */
using Common.Infrastructure.Extensions;
using NordaTia.Models.MyShiftsWorked;
using NordaTia.Resources.Multilingual;
using System.Linq;
using System.Text;

namespace NordaTia.Infrastructure.Helpers
{
    public static class ShiftWorkHelper
    {
        /// <summary>
        /// A total line appears only when its value is positive. A blank line always comes before
        /// the approval notice, whether or not a lump sum is shown.
        /// </summary>
        public static string GetAllDaysReviewText(double totalHours, double lumpSum)
        {
            var builder = new StringBuilder();

            if (totalHours > 0)
            {
                var hoursTotalLabel = $"{Labels.TotalHours} {totalHours.ToNumberString()}";
                builder.AppendLine(hoursTotalLabel);
            }

            if (lumpSum > 0)
            {
                var lumpSumLabel = $"{Labels.TotalLump} {lumpSum.ToNumberString()}";
                builder.AppendLine(lumpSumLabel);
                builder.AppendLine();
            }
            else
            {
                builder.AppendLine();
            }

            builder.AppendLine(Labels.ByClickingApprove);

            return builder.ToString();
        }

        public static double GetTotalHours(MyShiftsWorkedDayModel workedDayModel)
        {
            // Each shift adds its adjusted hours if it was adjusted, or its original hours
            // otherwise, and supplemental wage hours are added on top. E.g. a 4-hour shift
            // adjusted to 3.5, a 5-hour shift and a 1-hour supplement give 9.5. Null wage entries
            // are skipped.
            var total = (workedDayModel.WorkedLocations?.Sum(t => t.Shifts?.Sum(x => x.IsAdjusted ? x.AdjustedHours : x.OriginalHours)) ?? 0) +
                (workedDayModel.WorkedLocations?.Sum(x => x.SupplementalWages?.Sum(sup => sup?.Hours)) ?? 0);

            return total;
        }

        public static double GetTotalLumpSum(MyShiftsWorkedDayModel workedDayModel)
        {
            var total = workedDayModel.WorkedLocations?.Sum(x => x.SupplementalWages?.Sum(s => s?.LumpSum)) ?? 0;

            return total;
        }
    }
}
