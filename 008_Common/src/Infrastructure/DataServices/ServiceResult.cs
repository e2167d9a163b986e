/*
 * Carries the outcome of a service call: a success flag, an ErrorContext describing any failure,
 * and, in the generic form, a data payload. ErrorContext derives a numeric server code from codes
 * shaped like "EP-" followed by a number, and it can be compared directly with a message string.
 */
using System;
using System.Collections.Generic;

namespace Common.Infrastructure.DataServices
{
    public class ServiceResult
    {
        #region Classes

        public class ErrorContext
        {
            private string _code;
            public string Code
            {
                get => _code;
                set
                {
                    _code = value;
                    // For example, "EP-1042" gives 1042, while "EP-x", "AB-1" and null all give 0.
                    ServerErrorCode = (_code?.StartsWith("EP-", StringComparison.InvariantCulture) ?? false) &&
                                      int.TryParse(_code.Replace("EP-", string.Empty), out var errorCode)
                                          ? errorCode
                                          : 0;
                }
            }

            public int ServerErrorCode { get; set; }
            public string AlertTitle { get; set; }
            public string Message { get; set; }
            public IList<string> DataParamValueList { get; set; }
            public bool IsLogOutNecessary { get; set; }

            /// <summary>
            /// True for any "EP-" prefix, even when the number did not parse and ServerErrorCode is
            /// 0.
            /// </summary>
            public bool IsServerInternal => Code?.StartsWith("EP-", StringComparison.InvariantCulture) ?? false;

            public static bool operator == (ErrorContext left, string message)
            {
                // Compares only Message, so a null ErrorContext equals a null message.
                return left?.Message == message;
            }

            public static bool operator != (ErrorContext left, string message)
            {
                return !(left == message);
            }

            public override string ToString()
            {
                return $"[{Code}] {Message}";
            }
        }
        #endregion

        #region Constructors

        public ServiceResult() { }

        public ServiceResult(ServiceResult from)
        {
            Success = from.Success;
            // The copy shares the same ErrorContext instance instead of cloning it.
            Error = from.Error;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Never null on a new result, so callers can read Error without checking Success first.
        /// </summary>
        public ErrorContext Error { get; } = new ErrorContext();
        public bool Success { get; set; }

        #endregion
    }

    public class ServiceResult<T> : ServiceResult
    {
        #region Constructors

        public ServiceResult() { }

        public ServiceResult(ServiceResult from) : base(from) { }

        #endregion

        #region Properties

        public T Data { get; set; }

        #endregion
    }
}
