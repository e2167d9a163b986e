/*
 * Holds the title and value pair shared by the employee detail contact rows.
 */
using Common.Infrastructure;
using Common.ViewModels;

namespace NordaTia.ViewModels.EmployeeDetails
{
    public class BasesContactInfoViewModel : BaseViewModel
    {
        public string Title { get; set; }
        public string Value { get; set; }
    }
}
