/*
 * Holds the latest side menu info. UpdateSideMenuInfoAsync fetches it from SideMenuApiService and,
 * on success, assigns it through a private setter. Each assignment broadcasts SideMenuUpdateKey
 * with the previous model as argument, which ProfileService uses to detect avatar hash changes.
 */
using Common.Infrastructure.DataServices;
using NordaTia.Api.Services;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NordaTia.Infrastructure.DataServices
{
    public class SideMenuService
    {
        #region -- Public constants --
        public const string SideMenuUpdateKey = "SideMenuUpdateKey";
        #endregion

        #region -- Private fields --
        SideMenuInfoModel _sideMenuInfoModel;
        #endregion

        #region -- Public propertie --

        public SideMenuInfoModel SideMenuInfoModel
        {
            get => _sideMenuInfoModel;

            // The broadcast fires on every assignment, even when the new values equal the old
            // ones.
            private set
            {
                var oldModel = _sideMenuInfoModel;
                _sideMenuInfoModel = value;
                MessagingCenter.Send(this, SideMenuUpdateKey, oldModel);
            }
        }

        SideMenuApiService SideMenuApiService { get; }
        #endregion

        #region -- Constructor  --
        public SideMenuService(SideMenuApiService sideMenuApiService)
        {
            // Starting with an empty model means the first broadcast already carries a non-null
            // previous model.
            _sideMenuInfoModel = new SideMenuInfoModel();
            SideMenuApiService = sideMenuApiService;
        }
        #endregion

        #region -- Public helpers --
        /// <summary>
        /// On failure, the stored model is kept and no message is sent; the result is returned
        /// either way.
        /// </summary>
        public async Task<ServiceResult> UpdateSideMenuInfoAsync()
        {
            var apiResultModel = await SideMenuApiService.GetSideMenuInfoAsync().ConfigureAwait(false);
            var serviceResult = apiResultModel.ToServiceResult<SideMenuInfoModel>();

            if (serviceResult.Success)
            {
                SideMenuInfoModel = serviceResult.Data;
            }

            return serviceResult;
        }
        #endregion
    }
}
