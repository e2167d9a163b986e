/*
 * Client for the employee-list endpoints: a GET for the whole list and a POST that asks for user
 * pictures. Both go through GetApiResultAsync, so errors come back inside the result model.
 */
using System.Collections.Generic;
using Common.Api;
using Common.Api.Abstract;
using NordaTia.Api.Models;
using System.Net.Http;
using System.Threading.Tasks;
using NordaTia.Api.Models.EmployeeList;

namespace NordaTia.Api.Services
    {
    public class EmployeeListApiService : ApiService
        {
        public async Task<ResultApiModel<EmployeeListApiModel>> GetEmployeeList()
            {
            return await GetApiResultAsync<ResultApiModel<EmployeeListApiModel>>(
                    new ApiParams
                        {
                        Url = BaseUrl + @"employee-list",
                        HttpMethod = HttpMethod.Get
                        }).ConfigureAwait(false);
            }

        /// <summary>
        /// The body is a one-element list holding the account id and hash, and the response is read
        /// as a list of avatar entries.
        /// </summary>
        public async Task<ResultApiModel<List<EmployeeAvatarResponceApiModel>>> GetEmployeeAvatar(int accountId, string hash)
            {
            return await GetApiResultAsync<ResultApiModel<List<EmployeeAvatarResponceApiModel>>>(
                    new ApiParams
                        {
                        Url = BaseUrl + @"employee-list/user-pic",
                        HttpMethod = HttpMethod.Post,
                        Body = new List<EmployeeAvatarRequestApiModel>() { new EmployeeAvatarRequestApiModel() { AccountId = accountId, Hash = hash } }
                        }).ConfigureAwait(false);
            }
        }
    }
