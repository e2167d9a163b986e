/*
 * Contract for reading locations and switching the current one; SetLocationAsync takes the same
 * arguments as the API call of that name.
 */
using System.Collections.Generic;

using Common.Models;

using System.Threading.Tasks;

namespace Common.Infrastructure.DataServices.Interfaces
{
	public interface ILocationsService
	{
		int LocationsCount { get; }

		LocationModel GetCurrentLocation();

		IList<LocationModel> GetAllLocations();

		Task<bool> SetLocationAsync(long locationId, bool checkHostAccess);
	}
}
