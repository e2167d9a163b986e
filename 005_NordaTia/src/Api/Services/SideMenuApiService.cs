/*
 * Fetches side-menu information with a single GET to BaseUrl plus side-menu. The parsed envelope
 * from the inherited GetApiResultAsync is returned as is.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Common.Api;
using NordaTia.Api.Models;

namespace NordaTia.Api.Services
{
    public class SideMenuApiService : ApiService
    {
        public async Task<ResultApiModel<SideMenuInfoApiModel>> GetSideMenuInfoAsync()
        {
            var result = await GetApiResultAsync<ResultApiModel<SideMenuInfoApiModel>>(new ApiParams
            {
                Url = BaseUrl + "side-menu",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }
    }
}
