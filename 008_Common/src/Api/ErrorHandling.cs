/*
 * Flags that choose which failures an API call handles; AllErrors sets every bit except
 * EmulateError.
 */
using System;

namespace Common.Api
{
    [Flags]
    public enum ErrorHandling
    {
        None = 0,
        EmulateError = 1,                          // for debug only
        NetworkErrors = 1 << 1,
        MissingNetworkErrors = 1 << 2,
        AllErrors = ~EmulateError,
    }
}
