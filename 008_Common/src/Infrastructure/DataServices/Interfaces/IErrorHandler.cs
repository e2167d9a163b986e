/*
 * Contract for showing a service error to the user, with an optional title, and returning a bool.
 */
using System.Threading.Tasks;

using Common.Api;

namespace Common.Infrastructure.DataServices.Interfaces
{
	public interface IErrorHandler
	{
		Task<bool> ShowErrorAsync(ServiceResult result, string title = null);
	}
}
