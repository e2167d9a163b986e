/*
 * Turns API result models into ServiceResult objects. CreateServiceResult copies the success flag
 * and the first message into the error context, then CheckErrors and SetAlertTitle set the alert
 * title and logout flag for failures. The generic ToServiceResult also maps the model's Data
 * property into the requested type through AutoMapper's static Mapper.
 */
using AutoMapper;
using Common.Infrastructure.DataServices;
using NordaTia.Api.Models;
using NordaTia.Infrastructure.Helpers;
using System.Linq;
using Multilingual = Common.Resources.Multilingual;

namespace NordaTia.Infrastructure.DataServices
{
    public static class ApiModelsExtension
    {
        public static ServiceResult ToServiceResult(this ResultApiModel apiModel)
        {
            return CreateServiceResult<ServiceResult>(apiModel);
        }
        public static ServiceResult<TResult> ToServiceResult<TResult>(this ResultApiModel apiModel)
        {
            var result = CreateServiceResult<ServiceResult<TResult>>(apiModel);
            if (apiModel.Success)
            {
                result.Data = GetResultData<TResult>(apiModel);
            }
            return result;
        }
        private static TServiceResult CreateServiceResult<TServiceResult>(this ResultApiModel apiModel)
            where TServiceResult : ServiceResult, new()
        {
            // Only the first message is used. When MessageList is empty, Code, Message and
            // DataParamValueList all stay null.
            var message = apiModel.MessageList.FirstOrDefault();
            var serviceResult = new TServiceResult
            {
                Success = apiModel.Success,
                Error =
                {
                    Code = message?.Code,
                    Message = message != null ? ApiModelsHelper.GetErrorMessage(message) : null,
                    DataParamValueList = message?.DataParamValueList,
                    IsLogOutNecessary = apiModel.IsUnauthorized
                }
            };
            // This runs after the initializer, so a logout set from IsUnauthorized can be raised
            // to true here but never cleared.
            CheckErrors(serviceResult);
            return serviceResult;
        }
        private static void CheckErrors(ServiceResult result)
        {
            if (result.Success == false)
            {
                SetAlertTitle(result.Error);
                // SetAlertTitle runs first, so a session-expired failure gets both the Alert title
                // and IsLogOutNecessary.
                if (result.Error.Message == Multilingual.CommonLabels.SessionExpiredError ||
                    result.Error.ServerErrorCode == 20)
                {
                    result.Error.IsLogOutNecessary = true;
                }
            }
        }
        private static void SetAlertTitle(this ServiceResult.ErrorContext error)
        {
            // Errors equal to one of the generic transport or default labels get the common Error
            // title. Server codes 12 and 20, or the session-expired label, get Alert. Any other
            // error keeps whatever title it had.
            if (error == Multilingual.CommonLabels.ErrorReadingResponseError ||
                error == Multilingual.CommonLabels.NullResponseError ||
                error == Multilingual.CommonLabels.TimeOutError ||
                error == Multilingual.CommonLabels.SyrofenDefaultError ||
                error == Multilingual.CommonLabels.ServerNotReachableError)
            {
                error.AlertTitle = Multilingual.CommonLabels.Error;
            }
            else if (
                error.ServerErrorCode == 12 ||
                error.ServerErrorCode == 20 ||
                error == Multilingual.CommonLabels.SessionExpiredError)
            {
                error.AlertTitle = Resources.Multilingual.Labels.Alert;
            }
        }
        private static TResult GetResultData<TResult>(ResultApiModel apiResult)
        {
            // The property is looked up by name on the runtime type. If more than one public
            // property is named Data, the first one returned wins, and when there is none the
            // result is default(TResult).
            var propertyInfo = apiResult.GetType().GetProperties()
                .FirstOrDefault(p => p.Name == "Data");
            if (propertyInfo != null)
            {
                var data = propertyInfo.GetValue(apiResult);
                return Mapper.Map<TResult>(data);
            }
            return default;
        }
    }
}
