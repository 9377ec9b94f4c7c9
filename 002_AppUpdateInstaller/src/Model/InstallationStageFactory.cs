using AppUpdateInstaller.Model.InstallationStages;
using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.IO;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace AppUpdateInstaller.Model
{
    /// <summary>
    /// Defines a factory responsible for creating <see cref="IInstallationStage"/> instances.
    /// </summary>
    public class InstallationStageFactory : IInstallationStageFactory
    {
        #region Fields

        private readonly string[] args;
        private readonly IProcessManager processManager;
        private readonly IFileSystemContentProvider fileSystemContentProvider;
        private readonly Action appShutdownLogic;
        private readonly InstallerMode currentMode;

        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Creates a new instance of <see cref="InstallationStageFactory"/>.
        /// </summary>
        /// <param name="args">An array of arguments representing the <see cref="InstallerMode"/>, the path to the archive, as well as the destination folder.</param>
        /// <param name="argProcessManager">An instance that implements <see cref="IProcessManager"/> and provides support for process related operations.</param>
        /// <param name="argFileSystemContentProvider">An instance that implements <see cref="IFileSystemContentProvider"/> and provides support for file related operations.</param>
        /// <param name="argShutdownLogic">A delegate providing logic for shutting down the current application.</param>
        public InstallationStageFactory(string[] args, IProcessManager argProcessManager, IFileSystemContentProvider argFileSystemContentProvider, Action argShutdownLogic)
        {
            // Empty or missing arguments are accepted only in the WPF designer; at runtime at
            // least the mode argument is required.
            if ((args == null || !args.Any()) && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                throw new ArgumentNullException("Improper startup parameters provided");
            }

            if (argProcessManager == null)
            {
                throw new ArgumentNullException("argProcessManager");
            }

            if (argFileSystemContentProvider == null)
            {
                throw new ArgumentNullException("argFileSystemContentProvider");
            }

            this.processManager = argProcessManager;
            this.fileSystemContentProvider = argFileSystemContentProvider;
            this.appShutdownLogic = argShutdownLogic;

            // Copies the arguments so that later changes to the caller's array don't affect the
            // stages created here.
            this.args = args.Select((item) =>
            {
                return item;
            }).ToArray();

            // The mode is parsed once, in the constructor, so a bad mode fails when the factory is
            // built, not in Create.
            this.currentMode = GetCurrentMode();
        }

        #endregion

        #region IInstallationStageFactory

        /// <summary>
        /// Creates an <see cref="IInstallationStage"/> instance.
        /// </summary>
        /// <returns>An <see cref="IInstallationStage"/> instance.</returns>
        public IInstallationStage Create()
        {
            // An unknown mode leaves this null, and the caller receives null.
            IInstallationStage stage = null;

            switch (currentMode)
            {
                case InstallerMode.ExtractArchive:
                    // Extraction and data preservation run together as one composite stage; both
                    // receive the same two paths, args[1] and args[2].
                    stage = new CompositeStage
                    (
                        new ExtractPackageStage(args[1], args[2], processManager, fileSystemContentProvider, appShutdownLogic),
                        new KeepNecessaryDataStage(args[1], args[2], processManager, fileSystemContentProvider, appShutdownLogic, "projects.xml")
                    );
                    break;
                case InstallerMode.UpdateBinaries:
                    stage = new UpdateBinariesStage(args[1], args[2], fileSystemContentProvider, processManager, appShutdownLogic);
                    break;
                case InstallerMode.CleanupUpdateBinaries:
                    stage = new RemoveUpdateFolderStage(args[1], args[2], fileSystemContentProvider, processManager, appShutdownLogic);
                    break;
            }

            return stage;
        }

        #endregion

        #region Helpers
        private InstallerMode GetCurrentMode()
        {
            InstallerMode mode;

            int n;
            // A numeric argument is rejected explicitly, because Enum.TryParse would accept a
            // number such as "7" even when no such member is defined.
            if (Int32.TryParse(args[0], out n))
            {
                throw new ArgumentException("Not supported installer type");
            }

            // Enum.TryParse is case-sensitive here, so the mode must match a member name exactly,
            // as produced by InstallerMode.ToString().
            if (!Enum.TryParse<InstallerMode>(args[0], out mode))
            {
                throw new ArgumentException(StringUtilities.Format("Invalid argument: '{0}'", args[0]));
            }

            return mode;
        }
        #endregion
    }
}
