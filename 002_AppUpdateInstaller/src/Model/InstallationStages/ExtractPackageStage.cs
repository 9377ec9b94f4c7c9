/*
 * Stage that unpacks an update archive into a new, randomly named folder next to the archive. Its
 * finalizer then starts the installer copy taken from that folder in UpdateBinaries mode and runs
 * the shutdown action, if one is set. The constructor checks that the archive file and the
 * binaries folder exist, and computes the target folder name once. Extraction goes through an
 * injectable delegate, which defaults to ZipFile.ExtractToDirectory.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text.RegularExpressions;

using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.IO;

namespace AppUpdateInstaller.Model.InstallationStages
{
    internal sealed class ExtractPackageStage : InstallationStageBase
    {
        /// <summary>
        /// Archive to extract. It was checked to exist at construction.
        /// </summary>
        private string archiveFilePath;
        /// <summary>
        /// Fixed at construction, so Run and FinalizeStage use the same folder.
        /// </summary>
        private string updateFolder;
        private string binariesFolder;
        /// <summary>
        /// Receives the archive path and the target folder, in that order.
        /// </summary>
        private Action<String, String> extractZipArchive;

        public ExtractPackageStage(String argArchiveLocation, String argBinariesFolderPath, IProcessManager argProcessManager,
            IFileSystemContentProvider argFileSystemContentProvider, Action argShutdownLogic)
            : this(argArchiveLocation, argBinariesFolderPath, argProcessManager, argFileSystemContentProvider,
            argShutdownLogic, (String zip, String folder) => { ZipFile.ExtractToDirectory(zip, folder); })
        {

        }

        public ExtractPackageStage(String argArchiveLocation, String argBinariesFolderPath, IProcessManager argProcessManager,
            IFileSystemContentProvider argFileSystemContentProvider, Action argShutdownLogic, Action<String, String> argExtractArchive)
            : base(argProcessManager, argFileSystemContentProvider, argShutdownLogic)
        {
            // FileSystemContentProvider is usable here because the base constructor has already
            // null-checked it and stored it.
            if (!FileSystemContentProvider.FileExists(argArchiveLocation))
            {
                throw new FileNotFoundException("The specified archive file is not found");
            }
            if (!FileSystemContentProvider.DirectoryExists(argBinariesFolderPath))
            {
                throw new DirectoryNotFoundException("Invalid binaries folder specified");
            }
            if (argExtractArchive == null)
            {
                throw new ArgumentNullException(nameof(argExtractArchive));
            }
            this.archiveFilePath = argArchiveLocation;
            this.updateFolder = Path.Combine(FileSystemContentProvider.GetFileDirectory(archiveFilePath), FileSystemContentProvider.GetRandomFolderName());
            this.binariesFolder = argBinariesFolderPath;
            this.extractZipArchive = argExtractArchive;
        }

        public override void Run()
        {
            NotifyProgressChange(new InstallationStageProgressEventArgs()
            {
                Status = "Extracting update package..."
            });
            // No rollback is provided, so a failed or partial extraction leaves updateFolder as it
            // is.
            extractZipArchive(archiveFilePath, updateFolder);
        }

        public override void FinalizeStage()
        {
            NotifyProgressChange(new InstallationStageProgressEventArgs()
            {
                Status = "Switching to the updated installer..."
            });
            // The archive must contain, at its root, an executable named after the running
            // assembly. Otherwise the process start fails.
            String installerLocation = Path.Combine(updateFolder, Assembly.GetExecutingAssembly().GetName().Name + ".exe");
            // Argument order is mode, binaries folder, update folder. Paths are quoted, so a path
            // that contains spaces stays one argument; the binaries folder's trailing backslashes
            // are doubled, so that they do not escape its closing quote.
            using (var process = this.ProcessManager.StartProcess(installerLocation, StringUtilities.Format("{0} \"{1}\" \"{2}\"",
                    InstallerMode.UpdateBinaries.ToString(), Regex.Replace(binariesFolder, @"(\\+)$", "$1$1"), updateFolder))) 
            {
                // Waits until the new installer is idle for input before running the shutdown
                // action.
                process.WaitForInputIdle();
            }
            if (this.ShutdownAction != null)
            {
                this.ShutdownAction();
            }
        }

        public override Boolean HasFinalizerStage
        {
            get { return true; }
        }
    }
}
