/*
 * Holds process-wide HTTP state for every API service: the server URL, a user-agent string and the
 * cookie jar, all static and shared. GetJsonAsync decorates the URL, serializes the body and calls
 * the platform web worker obtained through Xamarin.Forms DependencyService. It makes at most three
 * tries for some kinds of failure. CheckServerReachabilityAsync and HasSession report connectivity
 * and session state without needing an instance.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using System.Threading.Tasks;
using Xamarin.Forms;

using Common.Api.Exceptions;
using Common.Api.Interfaces;
using Common.Helpers;
using Common.Enums;
using Common.Infrastructure.Interfaces;

namespace Common.Api.Abstract
{
	public abstract class BaseApiService
	{
		/// <summary>
		/// Resolved once in the static constructor; every derived service shares this one worker.
		/// </summary>
		private static readonly IWebWorkerService WebWorkerService;

		static BaseApiService()
		{
			WebWorkerService = DependencyService.Get<IWebWorkerService>();

			// Computed once per process, so later device or version changes are not reflected.
			UserAgent = GetUserAgent();

			Cookies = new CookieCollection();
		}

		public static string ServerUrl { get; set; }

		protected static string SessionIdKey { get; set; }

		protected abstract string BaseUrl { get; }

		private static string UserAgent { get; }

		public static CookieCollection Cookies { get; set; }

		/// <summary>
		/// True when a cookie named by SessionIdKey exists and has a non-empty value.
		/// </summary>
		public static bool HasSession => !string.IsNullOrEmpty(Cookies[BaseApiService.SessionIdKey]?.Value);

		/// <summary>
		/// Reads and writes the shared API serializer settings, so a change affects every later
		/// serialization that uses them.
		/// </summary>
		protected static string ServerDateFormat
		{
			get => SerializationHelper.ApiJsonSerializerSettings.DateFormatString;
			set => SerializationHelper.ApiJsonSerializerSettings.DateFormatString = value;
		}

		/// <summary>
		/// Returns Offline without sending a request when no server URL is set.
		/// </summary>
		public static async Task<NetworkStatus> CheckServerReachabilityAsync(int timeout = 5000) => string.IsNullOrEmpty(ServerUrl) ? 
			NetworkStatus.Offline : await WebWorkerService.CheckNetworkStatusAsync(ServerUrl, timeout).ConfigureAwait(false);

		/// <summary>
		/// By default the URL is unchanged; ApiService overrides this to append its query
		/// parameter.
		/// </summary>
		protected virtual string DecorateUrl(string url) => url;

		protected async Task<WebWorkerResponse> GetJsonAsync(ApiParams apiParams)
		{
			var decoratedUrl = DecorateUrl(apiParams.Url);

			// Serialized once, before the loop, so every try sends the same body.
			var serializedBody = SerializationHelper.SerializeObject(apiParams.Body, apiParams.SerializationType, apiParams.SerializeSettings);

			// Counts failed tries; at most three requests are made.
			int timeOutRetry = 0;

			while (timeOutRetry < 3)
			{
				try
				{
					var response = WebWorkerService.DownloadString(decoratedUrl, serializedBody, apiParams.TimeOut, apiParams.HttpMethod, UserAgent, Cookies);

					if (string.IsNullOrEmpty(response.ResponseString))
					{
						// An empty body counts as a failure; the general catch below handles it,
						// so it is retried like other failures.
						throw new ServiceApiException(ServiceApiException.NullResponseError);
					}

					return response;
				}
				catch (AggregateException ex)
				{
					// Aggregate failures are never retried.
					throw new ServiceApiException(ex);
				}
				catch (WebException ex)
				{
					if (ex.InnerException?.InnerException is SocketException innerException
						&& (innerException.NativeErrorCode == 10057 || innerException.NativeErrorCode == 10058))
					{
						// Socket errors 10057 and 10058 are retried and counted toward the three
						// tries.
						timeOutRetry++;
						// After the third such socket failure the loop ends, and the empty
						// response at the bottom is returned instead of an exception.
						continue;
					}
					throw new ServiceApiException(ex);
				}
				catch (Exception ex)
				{
					// Handle 401 call error (unauthorized)
					if (ex.Message != ServiceApiException.UnauthorizedCallError)
					{
						// Example: an empty response every time raises the count to 1, 2 and then
						// 3, and the third failure is thrown instead of retried.
						timeOutRetry++;
						if (timeOutRetry < 3)
						{
							continue;
						}
					}

					// A 401 message skips the retries and arrives here on the first try.
					// ApiException instances, such as the empty-response one, keep their type;
					// other exceptions are wrapped using only their message.
					throw ex is ApiException ? ex : new ServiceApiException(ex.Message);
				}
			}

			// Reached only when the socket-error branch uses up all three tries.
			return new WebWorkerResponse(string.Empty);
		}

		private static string GetUserAgent()
		{
			var deviceInfoService = DependencyService.Get<IDeviceInfoService>();
			if (deviceInfoService != null)
			{
				// Produces text like "Counter/<version> (<device>; <os version>;)"; the G format
				// prints the enum member name.
				return string.Format("{0:G}/{1} ({2}; {3};)",
					BaseAppSettings.Instance.ApplicationType,
					deviceInfoService.GetApplicationVersion(),
					deviceInfoService.GetDeviceName(),
					deviceInfoService.GetDeviceOSVersion());
			}
			// Used when no device-info service is registered.
			return string.Empty;
		}
	}
}
