/*
 * Shows one supplemental wage line, with its value formatted from either hours or a lump sum.
 * FromModel copies the model's fields, and WageValue picks the format when read.
 */
using NordaTia.Resources.Multilingual;
using Common.Infrastructure.Extensions;
using Common.ViewModels;
using NordaTia.Models.MyShiftsWorked;

namespace NordaTia.ViewModels.MyShiftsWorked
{
    public class SupplementalWageCellViewModel : BaseViewModel
    {
        public string WageValue
        {
            get
            {
                // Hours win when both are set; with neither, the value is null.
                if (Hours.HasValue)
                {
                    return Hours.Value.ToNumberString() + " " + Labels.Hours;
                }

                return LumpSum.HasValue ? "$ " + LumpSum.Value.ToNumberString() : null;
            }
        }

        public string Description { get; private set; }
        public string PositionName { get; private set; }

        double? Hours { get; set; }
        double? LumpSum { get; set; }

        public static SupplementalWageCellViewModel FromModel(SupplementalWageModel model)
        {
            return new SupplementalWageCellViewModel
            {
                Hours = model.Hours,
                LumpSum = model.LumpSum,
                Description = model.Description,
                PositionName = model.PositionName,
            };
        }
    }
}
