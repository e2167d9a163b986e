/*
 * Position reference with a numeric id and a name, both bound by their property names.
 */
namespace NordaTia.Api.Models.EmployeeList
{
    public class PositionApiModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
