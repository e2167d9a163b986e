/*
 * Moves an item in a source from one scrolled index path to another, and recalculates cell
 * sequence numbers.
 */
using Common.Models;

namespace Common.Infrastructure.Interfaces
{
	public interface ISourceReordering
	{
		void RecalculateCellSequenceNumber();
		void ReorderSource(ScrolledIndexPathModel oldPosition, ScrolledIndexPathModel newPosition);
	}
}
