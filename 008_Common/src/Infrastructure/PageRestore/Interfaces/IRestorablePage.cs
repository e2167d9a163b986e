/*
 * A page that saves its state as a TState value and restores from one.
 */
namespace Common.Infrastructure.PageRestore.Interfaces
{
	public interface IRestorablePage<TState>
	{
		TState SaveState();

		void RestoreState(TState state);
	}
}
