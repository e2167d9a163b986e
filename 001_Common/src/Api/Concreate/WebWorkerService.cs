/*
 * Sends HTTP requests with HttpWebRequest and reports either the response body with its cookies or
 * a coarse network status. DownloadString and CheckNetworkStatusAsync both first pass the url
 * through GenerateUri, which may rewrite an IPv6 host to a resolved address. DownloadString blocks
 * on GetHttpResponse and lets request failures reach its caller. CheckNetworkStatusAsync wraps the
 * begin and end calls in PerformSafely, so failures become a null response or a logged error.
 * Constructing the service changes process-wide ServicePointManager settings that every later
 * request shares.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Common.Api.Interfaces;
using Common.Enums;
using Common.Infrastructure.Extensions;
using Common.Services;
using Microsoft.AppCenter.Crashes;

namespace Common.Api.Concreate
{
    /// <summary>
    /// Service for async requests
    /// </summary>
    public class WebWorkerService : IWebWorkerService
    {
        private const string _requestContentType = "application/json";
        private const string _gzipContentEncoding = "gzip";

        /// <summary>
        /// Service constructor
        /// </summary>
        public WebWorkerService()
        {
            // A zero refresh timeout stops ServicePointManager from reusing cached DNS results, so
            // each new connection looks the host up again.
            ServicePointManager.DnsRefreshTimeout = 0;
            // A server certificate is accepted only when SSL validation reports no policy errors.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Run request and get response
        /// </summary>
        /// <param name="url">Request url</param>
        /// <param name="data">Request data</param>
        /// <param name="timeout">Request timeout waiting time</param>
        /// <param name="httpMethod">Request method</param>
        /// <param name="userAgent">User agent</param>
        /// <param name="cookies">Request cookies</param>
        /// <returns>Response on request</returns>
        public WebWorkerResponse DownloadString(string url, string data, int timeout, HttpMethod httpMethod, string userAgent, CookieCollection cookies)
        {
            var uri = GenerateUri(url);
            var request = WebRequest.CreateHttp(uri);

            request.Timeout = timeout;
            // A null method falls back to GET; a null method also fails the POST/PUT check below,
            // so no body is sent.
            request.Method = httpMethod?.Method ?? HttpMethod.Get.Method;
            request.ReadWriteTimeout = timeout;
            request.UserAgent = userAgent;
            // Each request gets a fresh container, so only the cookies passed in are sent and
            // GetHttpResponse can merge the response cookies into it.
            request.CookieContainer = new CookieContainer();
            request.ContentType = _requestContentType;
            request.Accept = _requestContentType;

            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (cookies?.Count > 0)
            {
                request.CookieContainer.Add(cookies);
            }

            // Only POST and PUT carry a body, and it is gzip-compressed rather than plain JSON, as
            // the Content-Encoding header declares.
            if ((httpMethod == HttpMethod.Post) || (httpMethod == HttpMethod.Put))
            {
                if (string.IsNullOrEmpty(data) == false)
                {
                    request.Headers.Add(HttpRequestHeader.ContentEncoding, _gzipContentEncoding);
                    using (var stream = request.GetRequestStream())
                    using (var gzipStream = new GZipStream(stream, CompressionMode.Compress))
                    {
                        var bytes = Encoding.UTF8.GetBytes(data);
                        gzipStream.Write(bytes, 0, bytes.Length);
                        // Closing the gzip stream first writes its footer, so the server receives
                        // a complete gzip body.
                        gzipStream.Close();
                    }
                }
                else
                {
                    // An empty POST or PUT declares a zero length so that the request can be sent
                    // without opening a body stream.
                    request.ContentLength = 0;
                }
            }

            return GetHttpResponse(request);
        }

        /// <summary>
        /// Check internet connection to url and get network status
        /// </summary>
        /// <param name="url">Check request address</param>
        /// <param name="timeout">Request waiting time</param>
        /// <returns>Network status</returns>
        public async Task<NetworkStatus> CheckNetworkStatusAsync(string url, int timeout)
        {
            // Returned only when an exception is caught and logged below.
            var status = NetworkStatus.CommonError;
            try
            {
                var uri = GenerateUri(url);

                var request = WebRequest.CreateHttp(uri);
                request.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;

                request.Method = HttpMethod.Get.Method;

                var task = Task<WebResponse>.Factory.FromAsync(
                    WrapBeginGetResponseMethod(request.BeginGetResponse, request),
                    WrapEndGetResponseMethod(request.EndGetResponse, request),
                    null);

                using (var responseObject = await task.StartNewWithTimeout(timeout).ConfigureAwait(false))
                using (var response = responseObject as HttpWebResponse)
                {
                    // PerformSafely returns null when beginning or ending the request throws, so
                    // any such failure is reported as no connection.
                    if (response == null)
                    {
                        return NetworkStatus.NoConnection;
                    }

                    // Only 200 and 204 count as connected; any other status the request returns
                    // means the server answered but is unavailable.
                    return (response.StatusCode == HttpStatusCode.OK) || (response.StatusCode == HttpStatusCode.NoContent)
                        ? NetworkStatus.Connected
                        : NetworkStatus.ServerIsNotAvailable;
                }
            }
            catch (Exception ex)
            {
                TrackUrlError(ex, url);
            }

            return status;
        }

        private Func<AsyncCallback, object, IAsyncResult> WrapBeginGetResponseMethod(
            Func<AsyncCallback, object, IAsyncResult> method, HttpWebRequest request = null)
        {
            // The returned delegate keeps the FromAsync begin signature while routing the call
            // through PerformSafely.
            return (callBack, state) =>
            {
                return PerformSafely(() =>
                {
                    return method(callBack, state);
                }, request);
            };
        }

        private Func<IAsyncResult, WebResponse> WrapEndGetResponseMethod(Func<IAsyncResult, WebResponse> method,
            HttpWebRequest request = null)
        {
            return (arg) =>
            {
                return PerformSafely(() =>
                {
                    return method(arg);
                }, request);
            };
        }

        /// <summary>
        /// Any exception aborts the given request and becomes default(TResult), which is null for
        /// the response types used here.
        /// </summary>
        private TResult PerformSafely<TResult>(Func<TResult> function, HttpWebRequest request = null)
        {
            try
            {
                return function();
            }
            catch (Exception)
            {
                request?.Abort();
                return default(TResult);
            }
        }

        /// <summary>
        /// A malformed url makes the Uri constructor throw; only the DNS step below is guarded.
        /// </summary>
        private Uri GenerateUri(string url)
        {
            var uri = new Uri(url);

            var addReferenceForIpv6 = false;
            IPHostEntry ipHostInfo = null;
            try
            {
                ipHostInfo = Dns.GetHostEntry(uri.Host);
                if (ipHostInfo != null)
                {
                    // Rewriting is chosen only when the url already holds an IPv6 literal and DNS
                    // returns at least one IPv6 address.
                    addReferenceForIpv6 = (uri.HostNameType == UriHostNameType.IPv6 &&
                                           ipHostInfo.AddressList.Any(x => x.AddressFamily == AddressFamily.InterNetworkV6));
                }
            }
            catch (Exception ex)
            {
                // A failed lookup is logged and the parsed uri is returned unchanged.
                TrackUrlError(ex, url);
            }

            if (addReferenceForIpv6)
            {
                var ipv6Address = ipHostInfo.AddressList.First(x => x.AddressFamily == AddressFamily.InterNetworkV6);
                // Only the scheme, port, path and query are carried over, and the first resolved
                // IPv6 address is written in square brackets.
                var ipHostUrl = string.Format("{0}://[{1}]:{2}{3}", uri.Scheme, ipv6Address, uri.Port, uri.PathAndQuery);
                uri = new Uri(ipHostUrl);
            }

            return uri;
        }

        private WebWorkerResponse GetHttpResponse(HttpWebRequest request)
        {
            HttpWebResponse response = null;
            try
            {
                // No catch follows, so a failing GetResponse reaches the caller of DownloadString,
                // while the finally block still runs.
                response = request.GetResponse() as HttpWebResponse;

                using (var streamReader = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    var cookieContainer = request.CookieContainer;
                    // Response cookies are merged into the request's container, so the result
                    // holds both the sent and the received cookies.
                    cookieContainer.Add(response.Cookies);

                    // Address is the URI that actually answered, so the cookies are chosen for
                    // that URI.
                    var cookies = cookieContainer.GetCookies(request.Address);
                    var responseData = new WebWorkerResponse(streamReader.ReadToEnd()) { Cookies = cookies };
                    return responseData;
                }
            }
            finally
            {
                response?.Close();
            }
        }

        private void TrackUrlError(Exception ex, string url)
        {
            // The exception is sent with the url as the dictionary key and no attachments.
            AnalyticsService.TrackError(ex, new Dictionary<string, string>()
            {
                {url, "Url"}
            }, Array.Empty<ErrorAttachmentLog>());
        }
    }
}
