/*
 * Manages the local user records and which one is logged in. Login clears cached data unless the
 * same user is still logged in, marks every stored user logged out, then maps the UserModel with
 * AutoMapper and upserts it. Update and UpdateCurrentUser change the logged-in user inside a write
 * transaction and do nothing when no user is logged in.
 */
using System.Linq;
using Common.DB.Abstract;
using Common.DB.Interfaces;
using Common.DB.Models;
using Common.Models;
using Xamarin.Forms.Internals;

namespace Common.DB.Concrete
{
    public class UserDBService : BaseDbService
    {
        public UserDBService(IRealmManager realmManager) : base(realmManager) { }

        public UserDBModel GetLastLoggedInUser()
        {
            return GetData(realm =>  realm.All<UserDBModel>().FirstOrDefault(x=>x.IsLoggedIn));
        }

        public void Login(UserModel userModel)
        {
            // This must run before the upsert, because it resets IsLoggedIn on every stored user,
            // including the one about to be saved.
            ClearUserData(userModel.UserId);

            EditData(realm =>
            {
                var userDbModel = AutoMapper.Mapper.Map<UserDBModel>(userModel);
                realm.Add(userDbModel, update: true);
            });
        }

        public virtual void Update(LocationDBModel location, long userId)
        {
            var user = GetLastLoggedInUser();

            if (user != null)
            {
                EditData(realm =>
                {
                    // These changes work on the managed object fetched earlier, and Realm accepts
                    // them only inside the write transaction that EditData opens.
                    user.UserId = userId;
                    user.Location = location;
                });
            }
        }

        public void UpdateCurrentUser(System.Action<UserDBModel> updateAction)
        {
            var user = GetLastLoggedInUser();
            if (user != null)
            {
                EditData(realm =>
                {
                    updateAction?.Invoke(user);
                });
            }
        }

        private void ClearUserData(long newUserId)
        {
            var user = GetData(realm => realm.Find<UserDBModel>(newUserId));
            // A login by the user who is still flagged as logged in keeps the cached data. A
            // different user, or one who has logged out, triggers ClearStorage(false), which wipes
            // everything except users and settings.
            if (user == null || !user.IsLoggedIn)
            {
                ((IDBManager)RealmManager).ClearStorage(false);
            }

            EditData(realm =>
            {
                realm.All<UserDBModel>().ForEach(u => u.IsLoggedIn = false);
            });
        }
    }
}
