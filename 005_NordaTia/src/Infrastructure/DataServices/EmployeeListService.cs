/*
 * Holds the employee list and positions loaded from EmployeeListApiService, fetches single
 * avatars, and loads coworkers for a shift from either the schedule API or the available-shifts
 * API. EmployeeList and Positions start as empty lists, gain data only after a successful
 * UpdateEmployeeListAsync, and keep their old contents after a failure. PositionsForFilter is
 * separate state that callers set and ClearFilter resets.
 */
using System.Collections.Generic;
using Common.Infrastructure.DataServices;
using AutoMapper;
using NordaTia.Api.Models.EmployeeList;
using NordaTia.Api.Services;
using NordaTia.Models.EmployeeList;
using System.Threading.Tasks;
using System.Linq;
using NordaTia.Api.Models.Coworkers;
using NordaTia.Models.Enums;

namespace NordaTia.Infrastructure.DataServices
{
    public class EmployeeListService
    {
        protected readonly EmployeeListApiService EmployeeListApiService;
        protected readonly MyScheduleApiService MyScheduleApiService;
        protected readonly AvailableShiftsApiService AvailableShiftsApiService;

        public IList<PositionModel> PositionsForFilter { get; set; } = new List<PositionModel>();
        public IList<PositionModel> Positions { get; private set; } = new List<PositionModel>();
        public IList<EmployeeModel> EmployeeList { get; private set; } = new List<EmployeeModel>();

        public EmployeeListService(
            EmployeeListApiService employeeListApiService,
            MyScheduleApiService myScheduleApiService,
            AvailableShiftsApiService availableShiftsApiService)
        {
            EmployeeListApiService = employeeListApiService;
            MyScheduleApiService = myScheduleApiService;
            AvailableShiftsApiService = availableShiftsApiService;
        }

        public async Task<ServiceResult> UpdateEmployeeListAsync()
        {
            var resultApiModel = await EmployeeListApiService.GetEmployeeList().ConfigureAwait(false);
            var result = resultApiModel.ToServiceResult();
            if (result.Success)
            {
                // New lists replace the old ones, so references taken earlier keep showing the
                // previous data.
                EmployeeList = Mapper.Map<List<EmployeeModel>>(resultApiModel.Data.EmployeeList);
                Positions = Mapper.Map<List<PositionModel>>(resultApiModel.Data.Positions);
            }
            
            return result;
        }
        
        public async Task<string> GetUserImage(EmployeeModel model)
        {
            // The result has three outcomes. It is the empty string when AccountId is null or the
            // request fails. It is null when the response has no avatar for this account.
            // Otherwise it is the matching entry's Avatar.
            var result = string.Empty;
            if (model.AccountId != null)
            {
                var response = await EmployeeListApiService.GetEmployeeAvatar(model.AccountId.Value, string.Empty).ConfigureAwait(false);
                var serviceResult = response.ToServiceResult();
                if (!serviceResult.Success)
                    return result;
                
                // The response may list several accounts, so only the entry whose AccountId equals
                // the model's is taken.
                var avatar = response.Data.FirstOrDefault(x => x.AccountId == model.AccountId);
                result = avatar?.Avatar;
            }
            return result;
        }

        public async Task<ServiceResult<(IList<CoworkerShiftModel>, IList<CoworkerModel>)>> GetCoworkersData(long shiftId, bool isMyShift)
        {
            // isMyShift only picks which API is asked. Both results go through the same
            // conversion.
            var result = isMyShift
                ? await MyScheduleApiService.GetCoworkersAsync(shiftId).ConfigureAwait(false)
                : await AvailableShiftsApiService.GetCoworkersAsync(shiftId).ConfigureAwait(false);
            
            // The tuple is produced by mapping the API model's Data through GetResultData. When
            // the call fails it stays default, so both lists are null.
            return result.ToServiceResult<(IList<CoworkerShiftModel>, IList<CoworkerModel>)>();
        }

        public void ClearFilter()
        {
            // A new list is assigned instead of clearing the old one, so lists callers captured
            // earlier keep their items.
            PositionsForFilter = new List<PositionModel>();
        }
    }
}
