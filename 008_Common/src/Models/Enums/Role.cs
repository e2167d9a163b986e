/*
 * User role; Unknown is 0, so it is the default value of an unset Role.
 */
namespace Common.Models.Enums
{
	public enum Role
	{
		Unknown = 0,
		Manager = 1,
		Employee = 2
	}
}
