/*
 * Controls IRalbeTiaService: start with a user id, or with an app id, secret key and user id; stop
 * it; set its language.
 */
namespace Common.Infrastructure.Interfaces
{
	public interface IRalbeTiaService
	{
		void Start(string userId);
		void Start(string appId, string appSecretKey, string userId);
		void StopService();
		void SetLanguage(string language);

	}
}
