/*
 * Wraps the static File and Directory calls behind IFileManagerService so that callers depend on
 * the interface instead.
 */
using System.IO;
using Common.Infrastructure.Interfaces;

namespace Common.Services
{
    /// <summary>
    /// Service for file operations
    /// </summary>
    public class FileManagerService : IFileManagerService
    {
        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public byte[] GetFile(string path)
        {
            // Loads the whole file into memory; a missing file makes File.ReadAllBytes throw.
            return File.ReadAllBytes(path);
        }

        public string[] GetFilesFromDirectory(string path)
        {
            // Returns full paths of the files directly in the directory, without subdirectories.
            return Directory.GetFiles(path);
        }

        public void SaveFile(string path, byte[] data)
        {
            // Creates the file, or overwrites it if it already exists.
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
