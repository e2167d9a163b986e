/*
 * Runs a one-shot restoration hook for availability screens. When CallStateRestorationHandler is
 * set, the next app resume or page appearance calls OnStateRestoration, passing which of the two
 * events fired, before the base handler runs.
 */
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Availability
{
    public abstract class BaseAvailabilityViewModel : BaseNavigationPageViewModel
    {
        #region Properteis

        public bool CallStateRestorationHandler { get; set; }

        #endregion

        #region Methods

        protected abstract void OnStateRestoration(bool isAppResume);

        #endregion

        #region Base Overrides

        public override void OnAppResume()
        {
            if (CallStateRestorationHandler)
            {
                OnStateRestoration(true);

                // Clearing the flag limits restoration to one call, until something sets the flag
                // again.
                CallStateRestorationHandler = false;
            }

            base.OnAppResume();
        }

        public override void OnAppearing()
        {
            if (CallStateRestorationHandler)
            {
                OnStateRestoration(false);

                CallStateRestorationHandler = false;
            }

            base.OnAppearing();
        }

        #endregion
    }
}
