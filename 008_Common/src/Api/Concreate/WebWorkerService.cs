/*
 * Carries out the HTTP traffic with HttpWebRequest in two forms: synchronous JSON requests, with
 * gzip-compressed POST and PUT bodies, and an asynchronous GET used as a reachability probe. Both
 * first pass the URL through GenerateUri, which may replace a literal IPv4 host with an IPv6
 * address from DNS. DownloadString sends the caller's cookies and returns the body together with
 * the cookies held for the request address after the reply. Failures of the probe and of DNS
 * lookups are reported to AnalyticsService and not thrown.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using System.Threading.Tasks;

using Common.Api.Interfaces;
using Common.Enums;
using Common.Infrastructure.Extensions;
using Common.Services;

namespace Common.Api.Concreate
{
	public class WebWorkerService : IWebWorkerService
	{
		private const string _requestContentType = "application/json";
		private const string _gzipContentEncoding = "gzip";

		public WebWorkerService()
		{
			// These ServicePointManager settings are process-wide, so creating a worker changes
			// them for every HttpWebRequest in the app.
			ServicePointManager.DnsRefreshTimeout = 0;
			// Accepts a server certificate only when there are no SSL policy errors.
			ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
		}

		public WebWorkerResponse DownloadString(string url, string data, int timeout, HttpMethod httpMethod, string userAgent, CookieCollection cookies)
		{
			var uri = GenerateUri(url);

			var client = WebRequest.CreateHttp(uri);
			// The same value limits both the wait for the response and each stream read or write.
			client.Timeout = timeout;
			// A null method falls back to GET.
			client.Method = (httpMethod?.Method ?? HttpMethod.Get.Method);
			client.ReadWriteTimeout = timeout;
			client.UserAgent = userAgent;
			// Each request gets a new container, so only the passed cookies are sent.
			client.CookieContainer = new CookieContainer();
			client.ContentType = _requestContentType;
			client.Accept = _requestContentType;
			client.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

			if (cookies?.Count > 0)
			{
				client.CookieContainer.Add(cookies);
			}

			// Only POST and PUT send a body; for any other method the data is ignored.
			if (httpMethod == HttpMethod.Post || httpMethod == HttpMethod.Put)
			{
				if (string.IsNullOrEmpty(data))
				{
					// An empty body is sent with a Content-Length of zero and no Content-Encoding
					// header.
					client.ContentLength = 0L;
				}
				else
				{
					client.Headers.Add(HttpRequestHeader.ContentEncoding, _gzipContentEncoding);

					using (var requestStream = client.GetRequestStream())
						using (var gzipCompressedRequestStream = new GZipStream(requestStream, CompressionMode.Compress))
						{
							// These are the plain UTF-8 bytes; the GZipStream compresses them as
							// they are written.
							var compressedRequestStreamBytes = Encoding.UTF8.GetBytes(data);

							gzipCompressedRequestStream.Write(compressedRequestStreamBytes, 0, compressedRequestStreamBytes.Length);

							// Closing the gzip stream writes its final block before the request
							// stream is disposed.
							gzipCompressedRequestStream.Close();
						}
				}
			}
			// An HTTP error status comes out of GetHttpResponse as a WebException, which
			// GetJsonAsync handles.
			return GetHttpResponse(client);
		}

		public async Task<NetworkStatus> CheckNetworkStatusAsync(string url, int timeout)
		{
			var result = NetworkStatus.Online;
			try
			{
				object asyncState = null;

				var uri = GenerateUri(url);

				var request = WebRequest.CreateHttp(uri);
				// Caching is turned off so that each probe reaches the server.
				request.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
				request.Timeout = timeout;		// milliseconds
				request.ReadWriteTimeout = timeout;

				// Set the Method property of the request to GET.
				request.Method = HttpMethod.Get.Method;

				// The begin and end calls are wrapped, so a failure aborts the request and yields
				// null instead of throwing.
				var asyncRequestResult = Task.Factory.FromAsync(
					WrapBeginGetResponseMethod(request.BeginGetResponse, request),
					WrapEndGetResponseMethod(request.EndGetResponse, request),
					asyncState);

				// A result that is not an HttpWebResponse becomes null and is treated as Offline.
				var response = await asyncRequestResult.StartNewWithTimeout(timeout).ConfigureAwait(false) as HttpWebResponse;
				using (response)
				{
					if (response == null)
					{
						result = NetworkStatus.Offline;
					}
					else if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NoContent)
					{
						result = NetworkStatus.Online;
					}
					else
					{
						// Any other status that reaches this point, such as 201, is reported as
						// Redirect.
						result = NetworkStatus.Redirect;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception here is reported and the result is Offline.
				TrackUrlError(ex, url);

				result = NetworkStatus.Offline;
			}

			return result;
		}

		private Func<AsyncCallback, object, IAsyncResult> WrapBeginGetResponseMethod(Func<AsyncCallback, object, IAsyncResult> method, HttpWebRequest request = null)
		{
			return (callBack, state) =>
					PerformSafely(() => method.Invoke(callBack, state), request);
		}

		private Func<IAsyncResult, WebResponse> WrapEndGetResponseMethod(Func<IAsyncResult, WebResponse> method, HttpWebRequest request = null)
		{
			return (arg) =>
					PerformSafely(() => method.Invoke(arg), request);
		}

		private TResult PerformSafely<TResult>(Func<TResult> function, HttpWebRequest request = null)
		{
			try
			{
				return function.Invoke();
			}
			catch (Exception)
			{
				// The pending request is aborted before the type's default value, null for
				// references, is returned.
				request?.Abort();

				return default(TResult);
			}
		}

		/// <summary>
		/// Rewrites a literal IPv4 host to the IPv6 address that DNS reports, in brackets.
		/// </summary>
		private Uri GenerateUri(string url)
		{
			// A relative or malformed URL makes this throw, and that exception is not caught here.
			var uri = new Uri(url);

			// We should set the IP address of the IPv4 to the conversion to IPv6 here because we need to support the iPhone 5 simulator,
			// since it does not support, hostname, localhost, or IPv4 addresses while on an IPv6 network.
			var ipV6Compatible = false;
			IPHostEntry hostIpAddresses = null;
			try
			{
				// A DNS lookup therefore runs for every request and every probe.
				hostIpAddresses = Dns.GetHostEntry(uri.Host);
				if (hostIpAddresses != null)
				{
					// Only a literal IPv4 host qualifies; host names are never rewritten.
					ipV6Compatible = uri.HostNameType == UriHostNameType.IPv4 &&
										hostIpAddresses.AddressList.Any(x => x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6);
				}
			}
			catch (Exception ex)
			{
				// If the lookup fails, the error is reported and the URL is used unchanged.
				TrackUrlError(ex, url);
			}

			if (ipV6Compatible)
			{
				// The scheme, port, path and query are kept; only the host is replaced.
				var ipv6Address = hostIpAddresses.AddressList.First(x => x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6);
				string processedUri = String.Format("{0}://[{1}]:{2}{3}", uri.Scheme, ipv6Address, uri.Port, uri.PathAndQuery);
				uri = new Uri(processedUri);
			}

			return uri;
		}

		private WebWorkerResponse GetHttpResponse(HttpWebRequest request)
		{
			HttpWebResponse response = null;
			try
			{
				response = request.GetResponse() as HttpWebResponse;

				using (var streamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					var hostCookieContainer = request.CookieContainer;
					// The collection below is read from the request's container, so it holds the
					// cookies that were sent plus the ones from this reply, for the request
					// address.
					hostCookieContainer.Add(response.Cookies);

					var hostCookieCollection = hostCookieContainer.GetCookies(request.Address);

					var responseItem = new WebWorkerResponse(streamReader.ReadToEnd())
					{
						Cookies = hostCookieCollection
					};

					return responseItem;
				}
			}
			finally
			{
				// The response is closed whether reading succeeds or throws.
				response?.Close();
			}
		}

		private void TrackUrlError(Exception ex, string url)
		{
			// Sends the exception to analytics with the URL attached.
			AnalyticsService.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>
			{
				{ url, "Url" }
			});
		}
	}
}
