/*
 * Contract for the HTTP worker that BaseApiService resolves: a synchronous request that returns
 * the body and cookies, and an asynchronous reachability check.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using Common.Enums;

namespace Common.Api.Interfaces
{
	public interface IWebWorkerService
	{
		WebWorkerResponse DownloadString(string url, string data, int timeout, HttpMethod method, string userAgent, CookieCollection cookies);

		Task<NetworkStatus> CheckNetworkStatusAsync(string url, int timeout);
	}
}
