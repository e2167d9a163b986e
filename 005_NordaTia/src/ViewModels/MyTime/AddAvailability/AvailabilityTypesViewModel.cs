/*
 * Lists the availability types and lets the user mark one. Selecting a type stores it in the
 * static SelectedAvailability and flags only the matching item as selected;
 * AddAvailabilityViewModel copies that value and resets it when it reappears. Done just pops and
 * keeps the choice, while Back clears it so the adding page keeps its previous type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Services;
using Core.Extensions;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Enums;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Availability;
using NordaTia.ViewModels.MyTime.AddAvalability;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime.AddAvailability
{
    [AnalyticsPage("AvailabilityTypes")]
    public class AvailabilityTypesViewModel : BaseAvailabilityViewModel
    {
        /// <summary>
        /// Null means no new choice was made on this visit.
        /// </summary>
        public static AvailabilityType? SelectedAvailability { get; set; }
        public IList<AvailabilityViewModel> Avalabilitys { get; set; }

        protected override bool IsCancelOnBackButton => true;

        private ICommand _selectCommand { get; set; }
        private ICommand _doneCommand { get; set; }

        public AvailabilityTypesViewModel()
        {
            PageTitle = Labels.AvailabilityType;

            Avalabilitys = AvalabilityHelper.GetAvalabilityTypes(SelectCommand);
        }

        public ICommand SelectCommand => _selectCommand ?? (_selectCommand = new Command<AvailabilityType>((availabilityType) => SetSelectedAvailability(availabilityType)));
        public ICommand DoneCommand => _doneCommand ?? (_doneCommand = new ThreadSafeCommand(async () => await Done().ConfigureAwait(false), 300));

        public override void Back()
        {
            SelectedAvailability = null;
            base.Back();
        }

        public void SetSelectedAvailability(AvailabilityType availability)
        {
            SelectedAvailability = availability;
            
            // Every other item is cleared, so at most one stays selected after repeated taps.
            Avalabilitys.ForEach(AvailabilityViewModel => AvailabilityViewModel.Selected = AvailabilityViewModel.AvailabilityType == availability);
        }

        /// <summary>
        /// On restore the choice is dropped, EditAvailabilityViewModel.NeedPopulateData is set, and
        /// RemovePenultimate(1) runs before this page pops itself; ConfigureAwait(true) keeps the
        /// pop on the captured main-thread context.
        /// </summary>
        protected override async void OnStateRestoration(bool isAppResume)
        {
            EditAvailabilityViewModel.NeedPopulateData = true;
            SelectedAvailability = null;

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await Nav.Instance.RemovePenultimate(1).ConfigureAwait(true);
                await Nav.Instance.Pop(false).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        private async Task Done() =>
            Nav.Instance.Pop();
    }
}
