/*
 * A message hub keyed by a string identifier: pass an object, start a typed listener taking T, or
 * stop listening.
 */
using System;

namespace Common.Infrastructure.Interfaces
{
	public interface INotificationManager
	{
		void PassMessage(string identifier, object message);

		void StartListenForMessage<T>(string identifier, Action<T> listener);

		void StopListenForMessage(string identifier);
	}
}
