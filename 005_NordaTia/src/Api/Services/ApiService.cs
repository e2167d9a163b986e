/*
 * Sets up the shared API service with a server date format and a session key, and points every
 * request at the server's mobile JSON path. GetApiResultAsync is the single call path for
 * subclasses. It fetches JSON on a thread-pool task and deserializes it into the requested result
 * model. On success it stores the response cookies, and on failure it calls the optional error
 * handler. Any UserControls it finds are copied into the AppSettings singleton. API, null-argument
 * and other exceptions are turned into a result model that carries a message, so the exception
 * does not reach the caller.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Common.Api;
using Common.Api.Abstract;
using Common.Api.Exceptions;
using Common.Helpers;
using Common.Resources.Multilingual;
using NordaTia.Api.Models;
using NordaTia.Infrastructure;

namespace NordaTia.Api.Services
    {
    public class ApiService : BaseApiService
        {
        /// <summary>
        /// Runs once, before the type is first used, and assigns values that are shared statically
        /// by every service instance.
        /// </summary>
        static ApiService()
            {
            ServerDateFormat = "yyyy-MM-dd";
            SessionIdKey = "ep.spring.sessionId";
            }

        /// <summary>
        /// Endpoints append relative paths to this, so "available-shift" becomes ServerUrl followed
        /// by "/json/mobile/available-shift".
        /// </summary>
        protected override string BaseUrl => ServerUrl + @"/json/mobile/";

        /// <summary>
        /// The default flag value is every flag except EmulateError, so real server results pass
        /// through unchanged unless a caller opts in to emulation.
        /// </summary>
        protected async Task<TResultModel> GetApiResultAsync<TResultModel>(ApiParams apiParams, Action<TResultModel> errorHandler = null, ErrorHandling errorHandling = ~ErrorHandling.EmulateError)
          where TResultModel : ResultApiModel, new()
            {
            try
                {
                // The request runs on a thread-pool task, away from the caller's context.
                var response = await Task.Run(async () =>
                    {
                        return await GetJsonAsync(apiParams).ConfigureAwait(false);
                    })
                    .ConfigureAwait(false);

                // The response is disposed even when deserialization throws, and that exception
                // then goes to the outer catch blocks.
                try
                    {
                    var result = SerializationHelper.DeserializeObject<TResultModel>(response.ResponseString);

                    // If the handling flags include EmulateError, the result is forced to failure even
                    // when the server reported success.
                    result.Success &= !errorHandling.HasFlag(ErrorHandling.EmulateError);
                    if ( result.Success )
                        {
                        // The stored cookies are replaced only on success, so a failed call keeps
                        // the previous session cookies.
                        Cookies = new CookieCollection { response.Cookies };
                        }
                    else
                        {
                        errorHandler?.Invoke(result);
                        }

                    // UserControls are applied whether or not the call succeeded.
                    if ( result.UserControls != null )
                        {
                        AppSettings.Instance.UserControls = result.UserControls;
                        }

                    return result;
                    }
                finally
                    {
                    response?.Dispose();
                    }
                }
            catch ( ApiException e )
                {
                Console.WriteLine($"Error in ApiService.GetApiResultAsync: {e.Message}");
                // Only this path sets Success to false explicitly and carries the unauthorized and
                // network-status details.
                var result = new TResultModel { Success = false, IsUnauthorized = e.IsUnauthorized, NetworkStatus = e.NetworkStatus };
                result.MessageList.Add(new ResultApiModel.MessageApiModel { Code = e.InnerMessage, Text = e.Message });
                return result;
                }
            catch ( ArgumentNullException e )
                {
                // These two paths leave Success at the model's default and put the exception
                // message in Code.
                var result = new TResultModel();
                result.MessageList.Add(new ResultApiModel.MessageApiModel { Code = e.Message, Text = CommonLabels.NullResponseError });
                return result;
                }
            catch ( Exception e )
                {
                var result = new TResultModel();
                result.MessageList.Add(new ResultApiModel.MessageApiModel { Code = e.Message, Text = CommonLabels.SyrofenDefaultError });
                return result;
                }
            }
        }
    }
