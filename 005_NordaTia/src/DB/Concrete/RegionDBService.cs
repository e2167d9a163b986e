/*
 * Reads and writes the stored lists of states and countries through the GetData and EditData
 * helpers of the base service. Each list is read sorted by name. One entry per list can be marked
 * with the IsSelected flag, and the list can be replaced as a whole. The selection lives in the
 * stored rows themselves, so a save overwrites it with whatever flags the incoming objects carry.
 */
using Common.DB.Abstract;
using Common.DB.Interfaces;
using NordaTia.DB.Models;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace NordaTia.DB.Concrete
{
    public class RegionDBService : BaseDbService
    {
        public RegionDBService(IRealmManager realmManager) : base(realmManager)
        {
        }

        public IEnumerable<StateDBModel> GetStates()
        {
            return GetData(realm => realm.All<StateDBModel>().OrderBy(x => x.Name), nameof(GetStates));
        }

        public StateDBModel GetSelectedState()
        {
            return GetData(realm => realm.All<StateDBModel>().FirstOrDefault(x => x.IsSelected), nameof(GetSelectedState));
        }

        public void SelectState(long id)
        {
            EditData(realm =>
            {
                // Sets the flag on every state: true where Id matches and false everywhere else.
                // An unknown id therefore clears the selection, and GetSelectedState then returns
                // null.
                realm.All<StateDBModel>().ForEach(x => x.IsSelected = x.Id == id);
            }, nameof(SelectState));
        }

        public void SaveStates(IEnumerable<StateDBModel> states)
        {
            EditData(realm =>
            {
                // The whole list is deleted before the new one goes in, so states missing from the
                // input are dropped. The false argument asks Realm to add rather than update.
                realm.RemoveAll<StateDBModel>();

                states.ForEach(state => realm.Add(state, false));
            }, nameof(SaveStates));
        }

        public IEnumerable<CountryDBModel> GetCountries()
        {
            return GetData(realm => realm.All<CountryDBModel>().OrderBy(x => x.Name), nameof(GetCountries));
        }

        public CountryDBModel GetSelectedCountry()
        {
            return GetData(realm => realm.All<CountryDBModel>().FirstOrDefault(x => x.IsSelected), nameof(GetSelectedCountry));
        }

        public void SelectCountry(long id)
        {
            EditData(realm =>
            {
                // Same rule as for states: the country with the matching Id is flagged and all
                // others are cleared.
                realm.All<CountryDBModel>().ForEach(x => x.IsSelected = x.Id == id);

            }, nameof(SelectCountry));
        }

        public void SaveCountries(IEnumerable<CountryDBModel> countries)
        {
            EditData(realm =>
            {
                realm.RemoveAll<CountryDBModel>();

                countries.ForEach(country => realm.Add(country, false));
            },nameof(SaveCountries));
        }
    }
}
