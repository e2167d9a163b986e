/*
 * Chooses a cell template by the runtime type of each item, so one list can mix coworkers and
 * coworker shifts: CoworkerItemViewModel maps to CoworkerItemCell, and CoworkerShiftItemViewModel
 * maps to CoworkerShiftItemCell. Any other item, including null, gets default, which is null for
 * DataTemplate.
 */
using Common.UI.Templates;
using NordaTia.ViewModels.CoWorkers;
using NordaTia.Views.CoWorkers;
using Xamarin.Forms;

namespace NordaTia.Views.Coworkers
{
    /// <inheritdoc />
    /// <summary>
    ///     Coworker template selector.
    /// </summary>
    public class CoworkerTemplateSelector
        : BaseTemplateSelector<Common.ViewModels.BaseViewModel>
    {
        private readonly DataTemplate CoworkerTemplate = new DataTemplate(typeof(CoworkerItemCell));

        private readonly DataTemplate CoworkerShiftTemplate = new DataTemplate(typeof(CoworkerShiftItemCell));

        /// <inheritdoc />
        protected override DataTemplate GetTemplate(Common.ViewModels.BaseViewModel item)
        {
            if (item is CoworkerItemViewModel)
            {
                return CoworkerTemplate;
            }

            if (item is CoworkerShiftItemViewModel)
            {
                return CoworkerShiftTemplate;
            }

            return default;
        }
    }
}
