/*
 * Stage that copies a given list of files into a new folder, named by a GUID, next to the update
 * archive. It checks that the archive and the binaries folder exist, and that the file list isn't
 * null. It inherits the base defaults: it has no rollback and no finalizer.
 */
using System;
using System.IO;

using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.IO;

namespace AppUpdateInstaller.Model.InstallationStages
{
    internal sealed class KeepNecessaryDataStage : InstallationStageBase
    {
        private String archiveFilePath;
        private String updateFolder;
        private String binariesFolder;
        /// <summary>
        /// Full paths of the files to copy. Only their file names are kept in the target folder.
        /// </summary>
        private String[] filesToKeep;

        public KeepNecessaryDataStage(String argArchiveLocation, String argBinariesFolderPath, IProcessManager argProcessManager,
            IFileSystemContentProvider argFileSystemContentProvider, Action argShutdownLogic, params String[] argFilesToKeep)
            : base(argProcessManager, argFileSystemContentProvider, argShutdownLogic)
        {
            if (!FileSystemContentProvider.FileExists(argArchiveLocation))
            {
                throw new FileNotFoundException("The specified archive file is not found");
            }
            if (!FileSystemContentProvider.DirectoryExists(argBinariesFolderPath))
            {
                throw new DirectoryNotFoundException("Invalid binaries folder specified");
            }
            if (argFilesToKeep == null)
            {
                throw new ArgumentNullException(nameof(argFilesToKeep));
            }
            this.archiveFilePath = argArchiveLocation;
            // A fresh GUID per instance, so two instances never share a target folder.
            this.updateFolder = Path.Combine(new FileInfo(archiveFilePath).Directory.FullName, Guid.NewGuid().ToString());
            this.binariesFolder = argBinariesFolderPath;
            this.filesToKeep = argFilesToKeep;
        }

        public override void Run()
        {
            NotifyProgressChange(new InstallationStageProgressEventArgs()
            {
                Status = "Extracting update package..."
            });
            FileSystemContentProvider.CreateDirectory(updateFolder);
            foreach (var file in filesToKeep)
            {
                // Overwrite is true. Two files with the same name from different folders end up as
                // one copy, the one listed later.
                FileSystemContentProvider.CopyFile(file, Path.Combine(updateFolder, new FileInfo(file).Name), true);
            }
        }
    }
}
