/*
 * Reads and replaces the stored location records. The current location is taken from the logged-in
 * user record. SaveLocations replaces the whole set inside a single write transaction, so a
 * failure while adding leaves the old locations in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.DB.Abstract;
using Common.DB.Interfaces;
using Common.DB.Models;
using Common.Enums;
using Common.Helpers;
using Xamarin.Forms.Internals;

namespace Common.DB.Concrete
{
    public class LocationDBService : BaseDbService
    {
        public LocationDBService(IRealmManager realmManager) : base(realmManager) { }

        public LocationDBModel GetCurrentLocation()
        {
            return GetData(realm =>
            {
                // Returns null when no user is logged in or that user has no location; if several
                // users are flagged, the first one found is used.
                var currentUser = realm.All<UserDBModel>().FirstOrDefault(x => x.IsLoggedIn);
                return currentUser?.Location;
            });
        }

        public int GetLocationCount()
        {
            return GetData(realm =>
            {
                return realm.All<LocationDBModel>().Count();
            });
        }

        public IList<LocationDBModel> GetLocations()
        {
            return GetData(realm =>
            {
                // ToList turns the lazy, sorted Realm query into an ordinary list for the caller.
                return realm.All<LocationDBModel>().OrderBy(x => x.Name)
                       .ToList();
            });
        }

        public void SaveLocations(IList<LocationDBModel> locations)
        {
            EditData(realm =>
            {
                // Every existing location is deleted first, so the passed list becomes the full
                // set; an empty list leaves none stored.
                realm.RemoveAll<LocationDBModel>();
                locations.ForEach(location =>
                {
                    realm.Add(location, false);
                });
            });
        }
    }
}
