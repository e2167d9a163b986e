/*
 * Push notification types, each tagged with attributes whose names give a navigation destination:
 * schedule, available shifts, time off, availability, profile, shifts worked, message center or
 * browser. Several members carry two such attributes, a list screen and a details screen, and the
 * order they are written in varies between members, as with broadcast versus open shifts.
 */
using Common.Infrastructure.PushNotification;

namespace NordaTia.Infrastructure.PushNotification
{
    public enum PushNotificationType
    {
        /// <summary>
        /// GENERIC gets generic navigation, while GENERIC_WITH_URL, like the whole group at the
        /// end, uses browser navigation.
        /// </summary>
        [GenericNavigation] GENERIC,

        [BrowserNavigation] GENERIC_WITH_URL,

        [MyScheduleNavigation] NEW_SCHEDULE,
        [MyScheduleNavigation] SCHEDULE_CHANGE,

        /// <summary>
        /// Labor schedule shifts get only the list attribute; the other new-available-shift types
        /// also carry the details one.
        /// </summary>
        [AvailableShiftsNavigation] NEW_AVAILABLE_SHIFT_LABOR_SCHEDULE,
        [AvailableShiftsNavigation] [AvailableShiftDetailsNavigation] NEW_AVAILABLE_SHIFT_OPEN_SHIFTS,
        [AvailableShiftDetailsNavigation] [AvailableShiftsNavigation] NEW_AVAILABLE_SHIFT_BROADCAST,
        [AvailableShiftsNavigation] [AvailableShiftDetailsNavigation] NEW_AVAILABLE_SHIFT_SKILL_PAY_RATE_CHANGE,
        [AvailableShiftsNavigation] [AvailableShiftDetailsNavigation] NEW_AVAILABLE_SHIFT_OFFER,
        [AvailableShiftDetailsNavigation] [AvailableShiftsNavigation] NEW_AVAILABLE_SHIFT_SWAP,

        /// <summary>
        /// Pick-up outcomes and swap denials marked FOR_RECIPIENT go to available shifts. Swap
        /// outcomes for the initiator, whether set off by the manager or by the recipient, go to my
        /// schedule. Availability, time off and employee record changes go to their own screens.
        /// </summary>
        [AvailableShiftsNavigation] REQUEST_CHANGE_PICK_UP_DENY,
        [MyScheduleNavigation] [MyScheduleShiftDetailsNavigation] REQUEST_CHANGE_SWAP_DENY_BY_MANAGER_FOR_INITIATOR,
        [AvailableShiftsNavigation] REQUEST_CHANGE_SWAP_DENY_BY_MANAGER_FOR_RECIPIENT,
        [MyTimeAvailabilityNavigation] REQUEST_CHANGE_AVAILABILITY,
        [MyTimeTimeOffNavigation] REQUEST_CHANGE_TIME_OFF,
        [MyProfileNavigation] REQUEST_CHANGE_EMPLOYEE_RECORD,
        [MyTimeTimeOffNavigation] REQUEST_CHANGE_TIME_OFF_REQUEST_AUTO_DENY,
        [MyTimeTimeOffNavigation] REQUEST_CHANGE_TIME_OFF_OCCURRENCE_AUTO_DENY,
        [AvailableShiftsNavigation] REQUEST_CHANGE_PICK_UP_AUTO_DENY_ON_APPROVE,
        [AvailableShiftsNavigation] REQUEST_CHANGE_PICK_UP_DENY_ON_SHIFT_SKILL_PAY_RATE_CHANGE,
        [MyScheduleNavigation] REQUEST_CHANGE_SWAP_DENY_FOR_INITIATOR_ON_INITIATOR_SHIFT_CHANGE,
        [MyScheduleNavigation] REQUEST_CHANGE_SWAP_DENY_FOR_INITIATOR_ON_RECIPIENT_SHIFT_CHANGE,
        [AvailableShiftsNavigation] REQUEST_CHANGE_SWAP_DENY_FOR_RECIPIENT_ON_INITIATOR_SHIFT_CHANGE,
        [AvailableShiftsNavigation] REQUEST_CHANGE_SWAP_DENY_FOR_RECIPIENT_ON_RECIPIENT_SHIFT_CHANGE,
        [AvailableShiftsNavigation] REQUEST_CHANGE_PICK_UP_CANCEL_ON_SHIFT_DELETE_IN_TWX,
        [MyScheduleShiftDetailsNavigation] [MyScheduleNavigation] REQUEST_CHANGE_SWAP_CANCEL_ON_RECIPIENT_SHIFT_DELETE,
        [AvailableShiftsNavigation] REQUEST_CHANGE_PICK_UP_CANCEL_ON_SHIFT_DELETE_IN_NC,
        [AvailableShiftsNavigation] REQUEST_CHANGE_PICK_UP_CANCEL_ON_OFFER_OR_SWAP_TAKE_BACK,
        [MyScheduleShiftDetailsNavigation] [MyScheduleNavigation] REQUEST_CHANGE_SWAP_DENY_BY_RECIPIENT,
        
        [MyShiftsWorkedNavigation] CHANGE_TO_REVIEWED_DAYS,
        [MyShiftsWorkedNavigation] DAYS_FOR_REVIEW,
        
        /// <summary>
        /// NEW_MESSAGE carries both message center and message details navigation.
        /// </summary>
        [MessageCenterNavigation] [MessageDetailsNavigation] NEW_MESSAGE,
        
        /// <summary>
        /// The remaining types all use browser navigation.
        /// </summary>
        [BrowserNavigation] NEW_TASK_ASSIGNED,
        [BrowserNavigation] NEW_TASK_REOPENED,
        [BrowserNavigation] OPEN_SHIFTS,
        [BrowserNavigation] NEW_REQUEST_PICK_UP,
        [BrowserNavigation] NEW_REQUEST_AVAILABILITY_CHANGE,
        [BrowserNavigation] NEW_REQUEST_TIME_OFF,
        [BrowserNavigation] NEW_REQUEST_EMPLOYEE_RECORD,
        [BrowserNavigation] CANCELLED_REQUEST,
        [BrowserNavigation] TEMPERATURE_ALERT,
        [BrowserNavigation] NEW_MANAGER_LOG_ENTRY
    }
}
