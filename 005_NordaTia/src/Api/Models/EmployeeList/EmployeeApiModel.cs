/*
 * Employee record from the API. AccountId is nullable, so it may be absent, and each position
 * carries a primary flag through EmployeePositionApiModel.
 */
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.EmployeeList
{
    public class EmployeeApiModel
    {
        public Nullable<int> AccountId { get; set; }
        public string Email { get; set; }
        public string EmployeeName { get; set; }
        public string PhoneNumber { get; set; }
        public string PrimaryLocationName { get; set; }
        public IList<EmployeePositionApiModel> Positions { get; set; }
    }
}
