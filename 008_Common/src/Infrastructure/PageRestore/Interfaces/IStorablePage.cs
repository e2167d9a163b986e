/*
 * A page that only saves state; unlike IRestorablePage, SaveState returns nothing.
 */
namespace Common.Infrastructure.PageRestore.Interfaces
{
	public interface IStorablePage
	{
		void SaveState();
	}
}
