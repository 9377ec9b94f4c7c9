/*
 * Stage that deletes the update folder recursively. Its finalizer then starts ConsoleHoster.exe
 * from the binaries folder and runs the shutdown action, if one is set. The constructor requires
 * both folders to exist. It also refuses to build the stage when the process's current directory
 * is the folder to delete.
 */
using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.IO;
using System;
using System.IO;

namespace AppUpdateInstaller.Model.InstallationStages
{
    internal sealed class RemoveUpdateFolderStage : InstallationStageBase
    {
        private String appUpdateFolder;
        private String binariesFolder;

        /// <summary>
        /// The file system provider comes before the process manager here, which is the reverse of
        /// the other stages' constructors.
        /// </summary>
        public RemoveUpdateFolderStage(String argUpdateFolder, String argBinariesFolder,
            IFileSystemContentProvider argFileSystemContentProvider, IProcessManager argProcessManager,
            Action argShutdownLogic)
            : base(argProcessManager, argFileSystemContentProvider, argShutdownLogic)
        {
            if (!FileSystemContentProvider.DirectoryExists(argUpdateFolder))
            {
                throw new ArgumentException("The specified update folder does not exist");
            }
            if (FileSystemContentProvider.GetCurrentDirectory().Equals(argUpdateFolder, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException("The stage cannot run under this mode");
            }
            if (!FileSystemContentProvider.DirectoryExists(argBinariesFolder))
            {
                throw new DirectoryNotFoundException("Invalid binaries directory specified");
            }
            this.appUpdateFolder = argUpdateFolder;
            this.binariesFolder = argBinariesFolder;
        }

        public override void Run()
        {
            NotifyProgressChange(new InstallationStageProgressEventArgs()
            {
                Status = "Removing update sources..."
            });
            // The recursive flag removes the folder together with everything in it. No rollback
            // exists for this deletion.
            this.FileSystemContentProvider.DeleteDirectory(appUpdateFolder, true);
        }

        public override void FinalizeStage()
        {
            using (var process = this.ProcessManager.StartProcess(Path.Combine(binariesFolder, "ConsoleHoster.exe")))
            {
                // Waits until the started application is idle for input before shutting this
                // process down.
                process.WaitForInputIdle();
            }
            if (this.ShutdownAction != null)
            {
                this.ShutdownAction();
            }
        }

        public override bool HasFinalizerStage { get { return true; } }
    }
}
