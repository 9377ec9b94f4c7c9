/*
 * Implements IFileSystemContentProvider by passing each call straight to the System.IO static
 * classes, so the update stages reach the disk through an interface. The tests hand this real
 * provider to the stages and then check the folders left behind. No state is kept, and errors such
 * as missing paths come back as the System.IO exceptions.
 */
namespace ConsoleHoster.Common.Utilities.IO
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ConsoleHoster.Common.Model;

    /// <summary>
    /// Gives access to the file system through System.IO.
    /// </summary>
    public class FileSystemContentProvider : IFileSystemContentProvider
    {
        /// <summary>
        /// Returns only the folder names, not full paths, because each match is cut down with
        /// Path.GetFileName; for a match at C:\a\b the result holds b.
        /// </summary>
        public string[] GetFolders(string argFolder, string argPattern)
        {
            return Directory.GetDirectories(argFolder, argPattern).Select(Path.GetFileName).ToArray();
        }

        /// <summary>
        /// Unlike GetFolders, this and GetAllItems return full paths as System.IO gives them.
        /// </summary>
        public string[] GetFiles(string argFolder)
        {
            return Directory.GetFiles(argFolder);
        }

        public string[] GetAllItems(string argFolder, string argPattern)
        {
            return Directory.GetFileSystemEntries(argFolder, argPattern);
        }

        /// <summary>
        /// The Enumerate methods yield paths lazily rather than building an array first.
        /// </summary>
        public IEnumerable<string> EnumerateFiles(string argPath)
        {
            return Directory.EnumerateFiles(argPath);
        }

        public IEnumerable<string> EnumerateFolders(string argPath)
        {
            return Directory.EnumerateDirectories(argPath);
        }

        public IEnumerable<DriveInfo> GetAvailableDrives()
        {
            return DriveInfo.GetDrives();
        }

        public string GetCurrentDirectory()
        {
            return Directory.GetCurrentDirectory();
        }

        public bool DirectoryExists(string argPath)
        {
            return Directory.Exists(argPath);
        }

        public void CreateDirectory(string argPath)
        {
            Directory.CreateDirectory(argPath);
        }

        public bool FileExists(string argPath)
        {
            return File.Exists(argPath);
        }

        /// <summary>
        /// With argRecursive false, System.IO refuses a folder that still holds entries.
        /// </summary>
        public void DeleteDirectory(string argPath, bool argRecursive)
        {
            Directory.Delete(argPath, argRecursive);
        }

        public void CopyFile(string argSourceFile, string argDestinationFile, bool argOverwrite)
        {
            File.Copy(argSourceFile, argDestinationFile, argOverwrite);
        }

        /// <summary>
        /// The path is made absolute against the current directory first, so a bare file name such
        /// as projects.xml still yields the current directory.
        /// </summary>
        public string GetFileDirectory(string argFilePath)
        {
            return Path.GetDirectoryName(Path.GetFullPath(argFilePath));
        }

        public string GetRandomFolderName()
        {
            return Path.GetRandomFileName();
        }

        /// <summary>
        /// The path lies under the current directory, not the system temp folder, and nothing is
        /// created on disk.
        /// </summary>
        public string GetTempLocationInCurrentFolderForFile(string argFolder, string argFilename)
        {
            return Path.Combine(this.GetCurrentDirectory(), argFolder, argFilename);
        }

        public void DeleteFile(string argPath)
        {
            File.Delete(argPath);
        }

        public void ExportShortcut(IWindowsShortcut argShortcut, string argPath)
        {
            argShortcut.Save(argPath);
        }
    }
}
