/*
 * Wraps the login, logout and token-update endpoints. Each one is a single awaited
 * GetApiResultAsync call whose ApiParams Url is BaseUrl plus a fixed path. LoginAsync is the only
 * one that does more: it first empties the shared static cookie collection, and afterwards it
 * rewrites certain failure messages into one version-not-supported message.
 */
using Common.Api;
using Common.Api.Abstract;
using NordaTia.Api.Models;
using NordaTia.Resources.Multilingual;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace NordaTia.Api.Services
{
    public class LoginApiService : ApiService
    {
        /// <summary>
        /// Public so callers can test for the rewritten login failure. It is matched as a substring
        /// of incoming message codes and then reused as the only replacement code.
        /// </summary>
        public const string NOT_FOUND_EXCEPTION = "404";
        private const string RESET_CONNECTION_EXCEPTION = "Connection reset by peer";

        public async Task<ResultApiModel<LoginDataApiModel>> LoginAsync(string login, string password)
        {
            // Replaces the static BaseApiService.Cookies with an empty collection before the
            // request, so no cookie from an earlier session stays in that shared collection.
            BaseApiService.Cookies = new CookieCollection();

            var result = await GetApiResultAsync<ResultApiModel<LoginDataApiModel>>(new ApiParams
            {
                Url = BaseUrl + "login",
                Body = new LoginApiModel(login, password),
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            // The single & evaluates both sides. The rewrite needs a failed result while the
            // network status is Online, and a message whose Code contains "404" or the reset text.
            // Contains is a substring match, so a code such as "HTTP 404" also qualifies.
            if ((!result.Success && result.NetworkStatus == Common.Enums.NetworkStatus.Online) &
                result.MessageList.Any(x => x.Code.Contains(NOT_FOUND_EXCEPTION) || x.Code.Contains(RESET_CONNECTION_EXCEPTION)))
            {
                // The whole list is replaced, so the original messages are dropped. The caller
                // sees exactly one message: Code "404" and the localized text filled with the
                // compact minimum server version.
                result.MessageList = new System.Collections.Generic.List<ResultApiModel.MessageApiModel>
                {
                    new ResultApiModel.MessageApiModel
                    {
                        Code = NOT_FOUND_EXCEPTION,
                        Text = string.Format(Labels.VersionNotSupported, AppSettings.Instance.MinServerVersion.ToCompactString())
                    }
                };
            }

            return result;
        }

        public async Task<ResultApiModel> LogOutAsync()
        {
            // Unlike the other calls here, this one sets an explicit TimeOut of 10000 and passes
            // two more arguments: null and the default ErrorHandling value.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "login/perform-logout",
                HttpMethod = HttpMethod.Post,
                TimeOut = 10000
            }, null, default(ErrorHandling)).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> UpdateTokenAsync(string oldToken)
        {
            // The old token travels in an UpdateTokenApiModel body. The result is the non-generic
            // ResultApiModel, so no payload comes back.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "account/token/update-token",
                Body = new UpdateTokenApiModel(oldToken),
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }
    }
}
