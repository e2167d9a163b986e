/*
 * Marks an item that carries its position as a settable scrolled index path.
 */
using Common.Models;

namespace Common.Infrastructure.Interfaces
{
	public interface IDraggableItem
	{
		ScrolledIndexPathModel IndexPath { get; set; }
	}
}
