/*
 * Carries an API failure with its network status, which defaults to Online. Its own Message hides
 * the base property, so code that reads it through an Exception reference gets the base default
 * text instead.
 */
using System;
using Common.Enums;

namespace Common.Api.Exceptions
{
    public class ApiException : Exception
    {
        public new string Message { get; protected set; }

        public string InnerMessage { get; protected set; }

        public bool IsUnauthorized { get; protected set; }

        public NetworkStatus NetworkStatus { get; set; } = NetworkStatus.Online;

        public ApiException(string message = null)
        {
            Message = message;
        }
    }
}
