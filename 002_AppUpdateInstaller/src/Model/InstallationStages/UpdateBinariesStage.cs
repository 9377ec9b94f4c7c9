using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.IO;
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace AppUpdateInstaller.Model.InstallationStages
{
    /// <summary>
    /// Defines a package stage by copying the update binaries to their final destination.
    /// </summary>
    internal sealed class UpdateBinariesStage : InstallationStageBase
    {
        #region Fields & Properties
        private readonly string updateFolder;
        private readonly string binariesFolder;
        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Creates a new instance of <see cref="UpdateBinariesStage"/>.
        /// </summary>
        /// <param name="argBinariesFolder">The path to the folder that contains the application's binaries.</param>
        /// <param name="argUpdateFolder">The path to the folder containing the updates.</param>
        /// <param name="argFileSystemContentProvider">A <see cref="IFileSystemContentProvider"/> instance that provides access to the file system.</param>
        /// <param name="argProcessManager">A <see cref="IProcessManager"/> instance that can be used to start processes.</param>
        /// <param name="argShutdownLogic">A <see cref="Action"/> delegate that defines the logic used to shutdown the current application.</param>
        public UpdateBinariesStage(string argBinariesFolder, string argUpdateFolder, IFileSystemContentProvider argFileSystemContentProvider, IProcessManager argProcessManager, Action argShutdownLogic)
            : base(argProcessManager, argFileSystemContentProvider, argShutdownLogic)
        {
            // Both folders must exist when the stage is built, so a bad path fails before any file
            // is touched rather than partway through the copy.
            if (!FileSystemContentProvider.DirectoryExists(argBinariesFolder))
            {
                throw new ArgumentException("The installation folder doesn't exist");
            }

            if (!FileSystemContentProvider.DirectoryExists(argUpdateFolder))
            {
                throw new ArgumentException("The update folder doesn't exist");
            }

            this.updateFolder = argUpdateFolder;
            this.binariesFolder = argBinariesFolder;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Runs the specified stage and synchronously waits for it to complete.
        /// </summary>
        public override void Run()
        {
            NotifyProgressChange(new InstallationStageProgressEventArgs() { Status = "Updating application binaries..." });

            // Copies the update tree over the installed binaries; files with the same relative
            // path are overwritten, and files present only in the installation folder are left in
            // place.
            CopyDirectoryContent(updateFolder, binariesFolder);
        }

        /// <summary>
        /// When overriden by a derived class, this method is used to perform any finalization operations requireded by the derived stage.
        /// </summary>
        public override void FinalizeStage()
        {
            // When we finished updating the app binaries, start a new process that will cleanup the updating folder and restart the current application.
            NotifyProgressChange(new InstallationStageProgressEventArgs() { Status = "Starting updated app" });

            // The installer relaunches itself from the binaries folder, so its executable there
            // must carry the same assembly name with an ".exe" extension.
            string assemblyLocation = Path.Combine(binariesFolder, Assembly.GetExecutingAssembly().GetName().Name + ".exe");

            // The arguments follow the layout the factory parses: mode name first, then the update
            // folder, then the binaries folder. The paths are quoted, so a path containing spaces
            // stays one argument; the binaries folder's trailing backslashes are doubled, so that
            // they do not escape its closing quote.
            var process = ProcessManager.StartProcess(assemblyLocation, StringUtilities.Format("{0} \"{1}\" \"{2}\"", InstallerMode.CleanupUpdateBinaries.ToString(), updateFolder, Regex.Replace(binariesFolder, @"(\\+)$", "$1$1")));

            using (process)
            {
                // Waits until the new process's message loop is idle before this instance shuts
                // down, so the cleanup instance has started by the time this one exits.
                process.WaitForInputIdle();
            }

            // The shutdown delegate is optional; without it this instance keeps running after
            // starting the cleanup process.
            if (ShutdownAction != null)
            {
                ShutdownAction();
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Recursive copy: files at this level are copied first with overwrite enabled, then each
        /// subfolder is copied the same way. Missing destination folders are created, and an empty
        /// source folder still yields an empty destination folder.
        /// </summary>
        private void CopyDirectoryContent(string argSourceFolder, string argDestinationFolder)
        {
            if (!FileSystemContentProvider.DirectoryExists(argDestinationFolder))
            {
                FileSystemContentProvider.CreateDirectory(argDestinationFolder);
            }

            var sourceFiles = FileSystemContentProvider.GetFiles(argSourceFolder);

            foreach (var sourceFile in sourceFiles)
            {
                FileSystemContentProvider.CopyFile(sourceFile, Path.Combine(argDestinationFolder, Path.GetFileName(sourceFile)), true);
            }

            // Subfolders are listed through Directory directly rather than through the file system
            // provider, unlike the file listing above.
            var sourceFolders = Directory.GetDirectories(argSourceFolder);

            foreach (var sourceFolder in sourceFolders)
            {
                CopyDirectoryContent(sourceFolder, Path.Combine(argDestinationFolder, Path.GetFileName(sourceFolder)));
            }
        }
        #endregion

        #region InstallationStageBase

        /// <summary>
        /// Indicates whether the deliverd staged defines a finalizer stage.
        /// </summary>
        public override bool HasFinalizerStage
        {
            get
            {
                // Always true, so FinalizeStage runs after Run to start the cleanup instance.
                return true;
            }
        }

        /// <summary>
        /// Indicates whether the stage supports rollback.
        /// </summary>
        /// <remarks>Not used for now since we delete the current version's data.</remarks>
        public override bool SupportsRollback
        {
            get
            {
                // Rollback is reported as unsupported, because overwritten files are not backed
                // up.
                return false;
            }
        }
        #endregion
    }
}
