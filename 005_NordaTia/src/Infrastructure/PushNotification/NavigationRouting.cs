/*
 * Builds CrossCuttingMasterDetailPage PageState values. In each one, the master part names a page
 * type and the detail part carries that page's own state. Both generic builders take the page type
 * from TPageType and differ only in how they fill the detail part. The two MyTime builders always
 * target MyTimePage with preset tab states and ignore their args. All four builders get their
 * master part from the private GetMasterPageState(Type).
 */
using Common.UI.Pages.Master;
using NordaTia.Pages.Master;
using NordaTia.Pages.MyProfile;
using NordaTia.Pages.MyTime;
using NordaTia.ViewModels.Master;
using NordaTia.ViewModels.MyTime;
using NordaTia.Views.MyTime.Calendar;
using NordaTia.Views.MyTime.TimeOff;
using System;
using System.Collections.Generic;

namespace NordaTia.Infrastructure.PushNotification
{
    public static class NavigationRouting
    {
        /// <summary>
        /// Detail gets the single argument only when exactly one is passed.
        /// </summary>
        public static CrossCuttingMasterDetailPage<MasterDetailPageViewModel, MasterPage, MasterPageViewModel>.PageState GetMasterPageState<TPageType>(object[] args)
        {
            var state = new CrossCuttingMasterDetailPage<MasterDetailPageViewModel, MasterPage, MasterPageViewModel>.PageState();
            state.Master = GetMasterPageState(typeof(TPageType));
            // For example, args {x} gives Detail x, while null, an empty array or {x, y} gives
            // null.
            state.Detail = (args != null && args.Length == 1) ? args[0] : null;
            return state;
        }

        /// <summary>
        /// Lets the caller build Detail from all arguments. The array is passed to stateConverter
        /// as-is, so a null args reaches it as null.
        /// </summary>
        public static CrossCuttingMasterDetailPage<MasterDetailPageViewModel, MasterPage, MasterPageViewModel>.PageState GetMasterPageState<TPageType>(object[] args, Func<IList<object>, object> stateConverter)
        {
            if (stateConverter == null)
                throw new ArgumentNullException(nameof(stateConverter));

            var state = new CrossCuttingMasterDetailPage<MasterDetailPageViewModel, MasterPage, MasterPageViewModel>.PageState();
            state.Master = GetMasterPageState(typeof(TPageType));
            state.Detail = stateConverter(args);
            return state;
        }

        /// <summary>
        /// Opens MyTimePage in Availability mode with fresh calendar and time-off tab states; args
        /// is not read.
        /// </summary>
        public static CrossCuttingMasterDetailPage<MasterDetailPageViewModel, MasterPage, MasterPageViewModel>.PageState GetMyTimeAvailabilityPageState(object[] args)
        {
            var state = new CrossCuttingMasterDetailPage<MasterDetailPageViewModel, MasterPage, MasterPageViewModel>.PageState();
            state.Master = GetMasterPageState(typeof(MyTimePage));
            state.Detail = new MyTimePage.State
            {
                Mode = MyTimeViewModel.ViewMode.Availability,
                Calendar = new CalendarTabView.State(),
                TimeOff = new TimeOffTabView.State(),
            };

            return state;
        }

        /// <summary>
        /// Same as the availability builder but in TimeOff mode, with the balances section of the
        /// time-off tab already expanded.
        /// </summary>
        public static CrossCuttingMasterDetailPage<MasterDetailPageViewModel, MasterPage, MasterPageViewModel>.PageState GetMyTimeTimeOffPageState(object[] args)
        {
            var state = new CrossCuttingMasterDetailPage<MasterDetailPageViewModel, MasterPage, MasterPageViewModel>.PageState();
            state.Master = GetMasterPageState(typeof(MyTimePage));
            state.Detail = new MyTimePage.State
            {
                Mode = MyTimeViewModel.ViewMode.TimeOff,
                Calendar = new CalendarTabView.State(),
                TimeOff = new TimeOffTabView.State
                {
                    IsBalancesSectionExpanded = true,
                }
            };

            return state;
        }

        /// <summary>
        /// The Type parameter makes calls with typeof(...) bind here rather than to the generic
        /// overloads, which take object[].
        /// </summary>
        private static CrossCuttingMasterPage<MasterPageViewModel>.PageState GetMasterPageState(Type type)
        {
            // The header is selected only for MyProfilePage; every other page type leaves it
            // false.
            var isHeaderSelected = type.IsEquivalentTo(typeof(MyProfilePage));

            // RestoringTag is the simple type name without its namespace, for example
            // "MyTimePage".
            return new CrossCuttingMasterPage<MasterPageViewModel>.PageState
            {
                IsHeaderSelected = isHeaderSelected,
                RestoringTag = type.Name,
            };
        }
    }
}
