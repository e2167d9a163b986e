/*
 * Status fields shared by API responses: success flag, message, error code, unauthorized flag and
 * network status.
 */
using Common.Enums;

namespace Common.Api.Models
{
    public class BaseResultApiModel
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public string ErrorCode { get; set; }

        public bool IsUnauthorized { get; set; }

        public NetworkStatus NetworkStatus { get; set; }
    }
}
