/*
 * Lists states, or countries when a subclass overrides IsCountry, as single-choice options headed
 * by an Undefined entry. PopulateDataAsync builds the rows from ProfileService, and SelectOption
 * marks one row by id. Save passes the chosen region's id back to ProfileService.
 */
using System.Linq;
using System.Threading.Tasks;
using Common.Analytics;
using Core.Extensions;
using NordaTia.ViewModels.MyProfile;
using NordaTia.Resources.Multilingual;

namespace NordaTia.ViewModels.ManageAddress
{
    [AnalyticsPage("State")]
    public class StateViewModel : BaseSelectViewModel
    {
        protected virtual bool IsCountry =>

            false;

        public StateViewModel()

        {
            // IsCountry is virtual, so an override already applies while this base constructor
            // runs.
            PageTitle = IsCountry ? Labels.Country : Labels.State;
        }

        public override void Save()

        {
            var selectedItem = Items.FirstOrDefault(x => ((IOptionItem) x).IsSelected) as RegionItemViewModel;
            // Nothing is saved when no row is selected.
            if (selectedItem != null)
                if (IsCountry) ProfileService.SelectCountry(selectedItem.Model.Id);
                else ProfileService.SelectState(selectedItem.Model.Id);
        }

        public override void SelectOption(object item)

        {
            var id = (item as RegionItemViewModel)?.Model.Id;
            // Items that are not a RegionItemViewModel are ignored.
            if (id == null) return;
            
            SelectedItemId = id.Value;
            Items?.ForEach(x =>
            {
                ((IOptionItem) x).IsSelected = (x as RegionItemViewModel).Model.Id == SelectedItemId;
            });
        }

        protected override Task PopulateDataAsync()

        {
            var states = IsCountry ? ProfileService.GetCountries().ToList() : ProfileService.GetStates().ToList();
            states.Insert(0, new Models.Profile.RegionModel
            {
                Name = Labels.Undefined, 
                IsSelected = !states.Any(x => x.IsSelected)
            });
            
            // A set SelectedItemId (anything but -1) overrides the service's flags, including the
            // one on the Undefined entry.
            if (SelectedItemId != -1) states.ForEach(x => x.IsSelected = x.Id == SelectedItemId);

            Items = new System.Collections.ObjectModel.ObservableCollection<object>(states.Select(x =>
                new RegionItemViewModel
                {
                    Model = x
                }));

            return Task.CompletedTask;
        }
    }
}
