/*
 * Implements the file manager interface by passing each path straight to System.IO File and
 * Directory calls, so their results and exceptions reach callers as they are.
 */
using System.IO;
using Common.Infrastructure.Interfaces;

namespace Common.Services
{
	public class FileManagerService : IFileManagerService
	{
		public bool FileExists(string path)
		{
			return File.Exists(path);
		}

		public byte[] GetFile(string path)
		{
			return File.ReadAllBytes(path);
		}

		public string[] GetFilesFromDirectory(string path)
		{
			return Directory.GetFiles(path);
		}

		public void SaveFile(string path, byte[] data)
		{
			File.WriteAllBytes(path, data);
		}

		public void SaveText(string path, string data)
		{
			File.WriteAllText(path, data);
		}

		public void DeleteFile(string path)
		{
			File.Delete(path);
		}
	}
}
