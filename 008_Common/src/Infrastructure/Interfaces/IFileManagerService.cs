/*
 * Path-based file access: check that a file exists, read or write bytes, write text, list a
 * directory's files, and delete a file.
 */
namespace Common.Infrastructure.Interfaces
{
	public interface IFileManagerService
	{
		bool FileExists(string path);

		byte[] GetFile(string path);

		string[] GetFilesFromDirectory(string path);

		void SaveFile(string path, byte[] data);

		void SaveText(string path, string data);

		void DeleteFile(string path);
	}
}
