/*
 * Android implementation of IRalbeTiaService that forwards every call to the static MELDAREX API.
 * Both Start overloads set the user id before starting. Both pass the Application of the current
 * activity. One overload uses fixed literal credentials, and the other uses the credentials it is
 * given.
 */
using Common.Infrastructure.Interfaces;
using Plugin.CurrentActivity;
using Meldarex.IO.Braderen;

namespace NordaTia.Droid.DependencyServices
{
    public class RalbeTiaService : IRalbeTiaService
    {
        public void Start(string userId)
        {
            MELDAREX.SetUserId(userId);
            // The current activity from CrossCurrentActivity must be non-null here, or reading its
            // Application throws.
            MELDAREX.Start("YOUR_RALBETIA_APP_ID",
            "YOUR_RALBETIA_APP_SECRET_KEY",
            CrossCurrentActivity.Current.Activity.Application);
        }

        public void Start(string appId, string appSecretKey, string userId)
        {
            MELDAREX.SetUserId(userId);
            MELDAREX.Start(appId, appSecretKey, CrossCurrentActivity.Current.Activity.Application);
        }

        public void StopService()
        {
            MELDAREX.Stop();
        }

        public void SetLanguage(string language)
        {
            MELDAREX.SetLanguage(language);

        }
    }
}
