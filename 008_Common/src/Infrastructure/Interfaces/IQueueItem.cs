/*
 * A queued unit of work with an id, a settable upload state, and an async Execute returning a
 * bool.
 */
using System.Threading.Tasks;
using Common.Enums;

namespace Common.Infrastructure.Interfaces
{
	public interface IQueueItem
	{
		long Id { get; }

		UploadItemState State { get; set; }

		Task<bool> Execute();
	}
}
