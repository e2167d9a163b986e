/*
 * Turns push notification payloads into page navigation. ProcessAsync reads the TYPE entry as a
 * TArgument value and finds the NavigationPageAttribute routes declared on the TType field with
 * that name. It then either navigates at once or, when no user is logged in, stores the routes and
 * arguments in static State for ProcessFromStateAsync to replay later. Navigation builds the page
 * with the highest PageIndex first, pushes it, calls RemoveAll, and then hands the remaining pages
 * to BaseApp.RestorePagesAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Infrastructure.Extensions;
using Common.Services;
using Xamarin.Forms;

namespace Common.Infrastructure.PushNotification
{
    public class BasePushNotificationManager
    {
        public const string TypeArgumentKey = "TYPE";

        /// <summary>
        /// Holds a single pending notification, so a later deferred one replaces the earlier one.
        /// </summary>
        private static NavigationRouteState State;

        /// <summary>
        /// Returns true when stored routes existed and were replayed on the main thread; State is
        /// cleared only after that navigation finishes.
        /// </summary>
        public static async Task<bool> ProcessFromStateAsync<TArgument>()
            where TArgument : struct
        {
            if (State != null)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await ExecuteNavigationRoutesAsync<TArgument>(State.NavigationRoutes, State.Arguments).ConfigureAwait(false);
                    ClearState();
                }).ConfigureAwait(false);

                return true;
            }

            return false;
        }

        public static void ClearState()
        {
            State = null;
        }

        /// <summary>
        /// Returns true when the payload maps to processable routes, whether they ran now or were
        /// deferred. Returns false when TYPE is absent, no route is found, or any route lacks a
        /// PageType.
        /// </summary>
        public virtual async Task<bool> ProcessAsync<TArgument, TType>(IDictionary<string, string> args)
            where TArgument : struct
            where TType : struct
        {
            var result = false;

            var type = args.TryGetValue<TArgument>(TypeArgumentKey);
            if (type != null)
            {
                // Descending order turns routes with PageIndex 0 and 2 into [2, 0], so page 2 is
                // pushed and page 0 is restored afterwards.
                var navigationArgument = typeof(TType).GetCustomAttributesOfField<NavigationPageAttribute>(type.ToString())?.OrderByDescending(x => x.PageIndex);
                if (navigationArgument != null)
                {
                    var navigationRoutes = navigationArgument.ToArray();
                    // The length check is needed because All returns true for an empty set.
                    var canBeProcessed = navigationRoutes.Length > 0 && navigationRoutes.All(route => route.CanBeProcessed);

                    if (canBeProcessed)
                    {
                        if (BaseAppSettings.Instance.IsCurrentUserLoggedIn)
                        {
                            await ExecuteNavigationRoutesAsync<TArgument>(navigationRoutes, args).ConfigureAwait(false);
                        }
                        else
                        {
                            State = new NavigationRouteState
                            {
                                Arguments = args,
                                NavigationRoutes = navigationRoutes,
                            };
                        }

                        result = true;
                    }
                }
            }

            return result;
        }

        private static async Task ExecuteNavigationRoutesAsync<TArgument>(NavigationPageAttribute[] navigationRoutes, IDictionary<string, string> args)
            where TArgument : struct
        {
            // The first array entry, the one with the highest PageIndex, is created on the main
            // thread before it is pushed.
            var firstPage = await Device.InvokeOnMainThreadAsync(() => navigationRoutes[0].CreatePage<TArgument>(args)).ConfigureAwait(false);

            await Nav.Instance.Push(() => firstPage, null, true).ConfigureAwait(true);

            await Nav.Instance.RemoveAll(true).ConfigureAwait(true);

            // The remaining routes are created on the main thread and passed to
            // RestorePagesAsync.
            if (navigationRoutes.Count() > 1)
            {
                var pagesRange = await Device.InvokeOnMainThreadAsync(() => navigationRoutes.Skip(1).Select(route => route.CreatePage<TArgument>(args)).ToList()).ConfigureAwait(false);
                await BaseApp.RestorePagesAsync(pagesRange).ConfigureAwait(false);
            }
        }

        private class NavigationRouteState
        {
            public IDictionary<string, string> Arguments { get; set; }

            public NavigationPageAttribute[] NavigationRoutes { get; set; }
        }
    }
}
