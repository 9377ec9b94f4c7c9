namespace ConsoleHoster.Common.Utilities.IO
{
    using System.Collections.Generic;
    using System.IO;
    using ConsoleHoster.Common.Model;

    /// <summary>
    /// Defines the <see cref="IFileSystemContentProvider" />
    /// </summary>
    public interface IFileSystemContentProvider
    {
        /// <summary>
        /// Gets all folders from a given folder that match the given pattern.
        /// </summary>
        /// <param name="argFolder">The folder to search in.</param>
        /// <param name="argPattern">The pattern to search for.</param>
        /// <returns>The folder names.</returns>
        string[] GetFolders(string argFolder, string argPattern);

        /// <summary>
        /// Gets all files in the given folder.
        /// </summary>
        /// <param name="argFolder">The folder.</param>
        /// <returns>The file paths.</returns>
        string[] GetFiles(string argFolder);

        /// <summary>
        /// Gets all files and folders in the given folder.
        /// </summary>
        /// <param name="argFolder">The folder.</param>
        /// <param name="argPattern">The pattern to filter by.</param>
        /// <returns>The file paths.</returns>
        string[] GetAllItems(string argFolder, string argPattern);

        /// <summary>
        /// Enumerates files in the given path.
        /// </summary>
        /// <param name="argPath">The path of the folder.</param>
        /// <returns>The files.</returns>
        IEnumerable<string> EnumerateFiles(string argPath);

        /// <summary>
        /// Enumerates folders in the given path.
        /// </summary>
        /// <param name="argPath">The path of the folder.</param>
        /// <returns>The files.</returns>
        IEnumerable<string> EnumerateFolders(string argPath);

        /// <summary>
        /// Gets all available logical drives.
        /// </summary>
        /// <returns>The drives.</returns>
        IEnumerable<DriveInfo> GetAvailableDrives();

        /// <summary>
        /// Gets the current directory.
        /// </summary>
        /// <returns>The directory.</returns>
        string GetCurrentDirectory();

        /// <summary>
        /// Checks if a directory exists.
        /// </summary>
        /// <param name="argPath">The path of the directory.</param>
        /// <returns>True if it does, false otherwise.</returns>
        bool DirectoryExists(string argPath);

        /// <summary>
        /// Creates a new directory at the give path.
        /// </summary>
        /// <param name="argPath">The path to create the directory at.</param>
        void CreateDirectory(string argPath);

        /// <summary>
        /// Checks if a file exists.
        /// </summary>
        /// <param name="argPath">The path of the file.</param>
        /// <returns>True if it does, false otherwise.</returns>
        bool FileExists(string argPath);

        /// <summary>
        /// Deletes a directory.
        /// </summary>
        /// <param name="argPath">The path ot the directory.</param>
        /// <param name="argRecursive">If deletion is recursive or not.</param>
        void DeleteDirectory(string argPath, bool argRecursive);

        /// <summary>
        /// Copies a file from the source to the destination.
        /// </summary>
        /// <param name="argSourceFile">The source file.</param>
        /// <param name="argDestinationFile">The destination file.</param>
        /// <param name="argOverwrite">If existing destination files should be overwritten.</param>
        void CopyFile(string argSourceFile, string argDestinationFile, bool argOverwrite);

        /// <summary>
        /// Gets the directory of the given path.
        /// </summary>
        /// <param name="argFilePath">The path to get the directory for.</param>
        /// <returns>The directory path.</returns>
        string GetFileDirectory(string argFilePath);

        /// <summary>
        /// Generates a random folder name.
        /// </summary>
        /// <returns>The random folder name.</returns>
        string GetRandomFolderName();

        /// <summary>
        /// Gets a file path in the current temporary files folder.
        /// </summary>
        /// <param name="argFilename">The filename.</param>
        /// <param name="argFolder">The folder name.</param>
        /// <returns>The path.</returns>
        string GetTempLocationInCurrentFolderForFile(string argFolder, string argFilename);

        /// <summary>
        /// Deletes a file.
        /// </summary>
        /// <param name="argPath">The path of the file to delete.</param>
        void DeleteFile(string argPath);

        /// <summary>
        /// Exports the given shortcut and persists it to the given location.
        /// </summary>
        /// <param name="argShortcut">The shortcut to export.</param>
        /// <param name="argPath">The path to export to.</param>
        void ExportShortcut(IWindowsShortcut argShortcut, string argPath);
    }
}
