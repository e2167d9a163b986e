/*
 * Builds suffixes that are appended to analytics event names from optional flags. A null flag
 * yields an empty string, so the event name is left unchanged.
 */
namespace NordaTia.Infrastructure.Helpers
{
    public static class AnalyticEventHelper
    {
        public static string GetFromPostfix(bool? isFromDetails)
        {
            if (!isFromDetails.HasValue)
            {
                return string.Empty;
            }

            return isFromDetails.Value ? ".Details" : ".Swipe";
        }

        public static string GetWithMessagePostfix(bool? withMessage)
        {
            if (!withMessage.HasValue)
            {
                return string.Empty;
            }

            // True gives "WithMessage" and false gives "WithoutMessage".
            return "With" + (withMessage.Value ? string.Empty : "out") + "Message";
        }
    }
}
