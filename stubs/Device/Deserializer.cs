// Stands in for Xamarin.Forms.Platform.Android's Deserializer, which keeps Application.Properties
// in the app's storage with the DataContractSerializer: the same, in PropertyStore.forms under the
// app's local folder (Stubs.StubFolder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace NordaTia.StandIns
{
	public sealed class Deserializer : IDeserializer
	{
		private static string FilePath => Path.Combine(Stubs.StubFolder.Path, "PropertyStore.forms");

		public Task<IDictionary<string, object>> DeserializePropertiesAsync()
		{
			if (!File.Exists(FilePath))
				return Task.FromResult<IDictionary<string, object>>(null);
			try
			{
				using (var stream = File.OpenRead(FilePath))
					return Task.FromResult((IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream));
			}
			catch (Exception e)
			{
				// As on Android: a store that can't be read gives no properties.
				Console.Error.WriteLine("[phone] could not read Application.Properties: " + e.Message);
				return Task.FromResult<IDictionary<string, object>>(null);
			}
		}

		public Task SerializePropertiesAsync(IDictionary<string, object> properties)
		{
			Directory.CreateDirectory(Stubs.StubFolder.Path);
			using (var stream = File.Create(FilePath))
				new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
			return Task.CompletedTask;
		}
	}
}
