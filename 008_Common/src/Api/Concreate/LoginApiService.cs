/*
 * Calls the login endpoints of the mobile REST API: credentials, location selection and logout.
 * When a typed reply reports failure, its handler throws LoginServiceException with the server's
 * message. Because all services share the static cookie jar, cookies set by a successful call are
 * sent on the next one.
 */
using System.Net.Http;

using Common.Api.Abstract;
using Common.Api.Exceptions;
using Common.Api.Models;

using System.Net;
using System.Threading.Tasks;

namespace Common.Api.Concreate
{
	public class LoginApiService : ApiService
	{
		public async Task<LoginResultApiModel> LoginAsync(string login, string password)
		{
			// Clears old cookies so that a stale session cookie is not sent with new credentials.
			Cookies = new CookieCollection();

			var result = await GetApiResultAsync<LoginResultApiModel>(
				new ApiParams
				{
					Url = BaseUrl + "login/login1",
					Body = new LoginApiModel
					{
						Username = login,
						Password = password,
					},
					HttpMethod = HttpMethod.Post
				},
				model => throw new LoginServiceException(model.Message),
				ErrorHandling.AllErrors).ConfigureAwait(false);

			return result;
		}

		public async Task<LoginResultApiModel> SetLocationAsync(long locationId, bool checkHostAccess)
		{
			// Cookies are not cleared here, so the session from a successful LoginAsync goes along
			// with this request.
			var result = await GetApiResultAsync<LoginResultApiModel>(
				new ApiParams
				{
					Url = BaseUrl + "login/login2",
					Body = locationId,
					HttpMethod = HttpMethod.Post,
					CheckHostAccess = checkHostAccess
				},
				model => throw new LoginServiceException(model.Message),
				ErrorHandling.AllErrors).ConfigureAwait(false);

			return result;
		}

		public async Task<bool> LogOutAsync()
		{
			// Uses a 10-second timeout and returns false on an ApiException instead of throwing.
			var result = await GetSimpleApiResultAsync<bool>(
				new ApiParams
				{
					Url = BaseUrl + "login/logout",
					HttpMethod = HttpMethod.Post,
					TimeOut = 10000
				},
				ErrorHandling.None).ConfigureAwait(false);

			return result;
		}
	}
}
