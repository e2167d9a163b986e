/*
 * Adds the mobile REST base path, an extended-session query parameter and two result wrappers on
 * top of BaseApiService. Requests go through GetJsonAsync, the reply is deserialized from JSON,
 * and ApiException failures come back as returned values instead of being thrown. A successful
 * typed result replaces the shared static Cookies, so later calls send the new session cookies.
 */
using System;

using Common.Api.Exceptions;
using Common.Api.Models;
using Common.Helpers;

using System.Threading.Tasks;
using Common.Infrastructure;
using Common.Services;

namespace Common.Api.Abstract
{
	public abstract class ApiService : BaseApiService
	{
		private const string UrlPostfixForExtendedSession = "apiversion=2";

		static ApiService()
		{
			// Names the cookie that HasSession looks up to decide whether a session exists.
			SessionIdKey = "session_idUTF";
		}

		protected override string BaseUrl => ServerUrl + "/webservices/rest/mobile/";

		/// <summary>
		/// Example: ".../login/login1" becomes ".../login/login1?apiversion=2", and a URL that
		/// already has "?a=1" gets "&amp;apiversion=2". The URL must be absolute, or the Uri
		/// constructor throws.
		/// </summary>
		protected override string DecorateUrl(string url) => url + (string.IsNullOrEmpty(new Uri(url).Query) ? "?" : "&") + UrlPostfixForExtendedSession;

		protected async Task<TResultModel> GetApiResultAsync<TResultModel>(ApiParams apiParams, Action<TResultModel> errorHandler = null, ErrorHandling errorHandling = ErrorHandling.AllErrors)
					where TResultModel : BaseResultApiModel, new()
		{
			try
			{
				var response = await GetJsonAsync(apiParams).ConfigureAwait(false);

				using (response)
				{
					var result = SerializationHelper.DeserializeObject<TResultModel>(response.ResponseString);
					// Forces a failure when the EmulateError bit is set; AllErrors leaves that bit
					// clear, so results pass through unchanged.
					result.Success &= !errorHandling.HasFlag(ErrorHandling.EmulateError);
					if (result.Success)
					{
						// Only successful calls replace the static cookie jar; a failed call keeps
						// the previous session cookies.
						Cookies = new System.Net.CookieCollection { response.Cookies };
					}
					else
					{
						// Anything the handler throws propagates, unless it is an ApiException,
						// which the catch below turns into a result.
						errorHandler?.Invoke(result);
					}
					return result;
				}
			}
			catch (ApiException ex)
			{
				Console.WriteLine("Error in ApiService.GetApiResultAsync: " + ex.Message);

				// The error handler is not called on this path; callers read the failure from the
				// returned model.
				var result = new TResultModel
				{
					Message = ex.Message,
					ErrorCode = ex.InnerMessage,
					IsUnauthorized = ex.IsUnauthorized,
					NetworkStatus = ex.NetworkStatus
				};

				return result;
			}
		}

		protected async Task<T> GetSimpleApiResultAsync<T>(ApiParams apiParams, ErrorHandling errorHandling = ErrorHandling.AllErrors, Action finallyAction = null)
								where T : struct
		{
			try
			{
				var response = await GetJsonAsync(apiParams).ConfigureAwait(false);

				using (response)
				{
					return SerializationHelper.DeserializeObject<T>(response.ResponseString);
				}
			}
			catch (ApiException ex)
			{
				Console.WriteLine("Error in ApiService.GetSimpleApiResultAsync: " + ex.Message);

				// On an ApiException the caller receives default(T), for example false for bool.
				return new T();
			}
			finally
			{
				// Runs after a success and after a handled ApiException alike.
				finallyAction?.Invoke();
			}
		}
	}
}
