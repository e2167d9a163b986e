/*
 * Employee contact and position data. The primary position is its own property beside the
 * Positions list. AccountId is nullable, so an employee may have no account id.
 */
using System.Collections.Generic;

namespace NordaTia.Models.EmployeeList
{
    public class EmployeeModel
    {
        public int? AccountId { get; set; }

        public string Email { get; set; }

        public string EmployeeName { get; set; }

        public string PhoneNumber { get; set; }

        public string PrimaryLocationName { get; set; }

        public IList<PositionModel> Positions { get; set; }

        public PositionModel PrimaryPosition { get; set; }
    }
}
