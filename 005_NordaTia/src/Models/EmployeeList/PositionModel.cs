/*
 * A position identified by an integer Id, with a name.
 */
namespace NordaTia.Models.EmployeeList
{
    public class PositionModel
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
