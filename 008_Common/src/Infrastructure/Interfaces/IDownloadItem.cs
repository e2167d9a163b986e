/*
 * A download item keyed by a cache id, with settable state, an async download and a completion
 * notice.
 */
using System.Threading.Tasks;
using Common.Enums;

namespace Common.Infrastructure.Interfaces
{
	public interface IDownloadItem
	{
		long InnerCacheID { get; }
		DownloadItemState State { get; set; }
		Task Download();
		void NotifyAboutCompletion();
	}
}
