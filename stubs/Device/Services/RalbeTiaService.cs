// Stands in for NordaTia.Droid.DependencyServices.RalbeTiaService (006_NordaTiaDroid), which drives
// the Meldarex guided-tour SDK (Android only): here each call writes one line to the console.
using System;
using Common.Infrastructure.Interfaces;

namespace NordaTia.StandIns
{
	public class RalbeTiaService : IRalbeTiaService
	{
		public void Start(string userId)
		{
			Console.WriteLine($"[ralbetia] start for user {userId}");
		}

		public void Start(string appId, string appSecretKey, string userId)
		{
			Console.WriteLine($"[ralbetia] start app {appId} for user {userId}");
		}

		public void StopService()
		{
			Console.WriteLine("[ralbetia] stop");
		}

		public void SetLanguage(string language)
		{
			Console.WriteLine($"[ralbetia] language {language}");
		}
	}
}
