/*
 * Holds a raw response body and its cookies. Dispose releases nothing else; it only sets both
 * properties to null, so their data is gone afterwards.
 */
using System;
using System.Net;

namespace Common.Api
{
    public class WebWorkerResponse : IDisposable
    {
        #region -- Public properties --

        public string ResponseString { get; set; }

        public CookieCollection Cookies { get; set; }

        #endregion

        #region -- Constructor --

        public WebWorkerResponse(string responceString)
        {
            this.ResponseString = responceString;
        }

        #endregion

        #region -- IDisposable implementation --

        public void Dispose()
        {
            ResponseString = null;
            Cookies = null;
        }

        #endregion
    }
}
