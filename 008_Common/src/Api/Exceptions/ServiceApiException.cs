/*
 * Turns raw failures from the HTTP layer into an ApiException that carries a localized user
 * message, the raw text in InnerMessage, and flags such as IsUnauthorized and NetworkStatus. Each
 * constructor for a specific exception type chains to the general one and then sets Message from
 * that type's details. ParseMessage maps known raw strings to messages.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using Common.Enums;

using CommonResources = Common.Resources.Multilingual.CommonLabels;

namespace Common.Api.Exceptions
{
    public class ServiceApiException : ApiException
    {
        /// <summary>
        /// Fallback user message. Subclasses may replace it, and the aggregate constructor stops at
        /// the first inner message that maps to something else.
        /// </summary>
        protected virtual string DefaultMessage => CommonResources.SyrofenDefaultError;

        public ServiceApiException(string message) : base(null)
        {
            ParseMessage(message);
            InnerMessage = message;
        }

        public ServiceApiException(Exception ex) : base(null)
        {
            InnerMessage = ex.Message;
        }

        /// <summary>
        /// The cast makes this chain to the Exception constructor instead of back to itself; the
        /// same pattern is used below.
        /// </summary>
        public ServiceApiException(WebException webException) : this((Exception)webException)
        {
            switch (webException.Status)
            {
                case WebExceptionStatus.NameResolutionFailure:
                    Message = CommonResources.ServerNotReachableError;
                    NetworkStatus = NetworkStatus.Offline;
                    break;
                case WebExceptionStatus.Timeout:
                    Message = CommonResources.TimeOutError;
                    break;
                default:
                    // Other statuses, including HTTP errors, are parsed from the exception text;
                    // this is how a 401 sets IsUnauthorized.
                    ParseMessage(webException.Message);
                    break;
            }
        }

        public ServiceApiException(Newtonsoft.Json.JsonException jsonException) : this((Exception)jsonException)
        {
            Message = CommonResources.ErrorReadingResponseError;
        }

        public ServiceApiException(AggregateException ex) : this((Exception)ex)
        {
            // Example: inner messages "x" and then "error.null_response" give the default message
            // first, then the null-response text, and the loop stops. With no inner exceptions,
            // Message is not set here.
            foreach (var exception in ex.InnerExceptions)
            {
                ParseMessage(exception.Message);
                if (Message != DefaultMessage)
                {
                    break;
                }
            }
        }

        public const string NullResponseError = "error.null_response";
        public const string UnauthorizedCallError = "The remote server returned an error: (401) .";

        protected virtual void ParseMessage(string message)
        {
            // Matching is exact and case-sensitive; any other text, including a 401 worded
            // differently, gets DefaultMessage.
            switch (message)
            {
                case NullResponseError:
                    Message = CommonResources.NullResponseError;
                    break;
                case UnauthorizedCallError:
                    Message = CommonResources.SessionExpiredError;
                    IsUnauthorized = true;
                    break;
                default:
                    Message = DefaultMessage;
                    break;
            }
        }
    }
}
