using Core.Extensions;

namespace NordaTia.Infrastructure.Helpers
{
    public static class ValidationHelper
    {
        /// <summary>
        /// The address check of Core's StringExtensions; false for null or empty text.
        /// </summary>
        public static bool IsEmail(string email) => email.IsEmail();
    }
}
