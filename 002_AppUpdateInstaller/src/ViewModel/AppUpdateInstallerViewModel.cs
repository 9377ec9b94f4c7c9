using AppUpdateInstaller.Model;
using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.IO;
using ConsoleHoster.Common.Utilities.Threading;
using ConsoleHoster.Common.ViewModel;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AppUpdateInstaller.ViewModel
{
    /// <summary>
    /// Defines a view model for the main window of the AppUpdateInstaller application.
    /// </summary>
    public class AppUpdateInstallerViewModel : ViewModelBase
    {
        #region Fields & Properties

        private readonly Lazy<ICommand> finishInstallationCommand;
        private bool installationCompleted;
        /// <summary>
        /// Starts as true and is only set to false by the failure event, so InstallationFailed
        /// stays false until a failure is reported.
        /// </summary>
        private bool installationSucceeded = true;

        private string status = String.Empty;
        private double progress;

        // The process used to actually perform all stages required in installing the update
        private readonly InstallationProcess installationProcess;
        private readonly Action appShutdownLogic;

        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Creates a new instance of <see cref="AppUpdateInstallerViewModel"/>.
        /// </summary>
        /// <param name="argDispatcher">An instance of a <see cref="IDispatcher"/> that can be used to invoke operations on the right thread.</param>
        /// <param name="args">An array of arguments required in creating the installation process.</param>
        public AppUpdateInstallerViewModel(IDispatcher argDispatcher, string[] args) :
            this(argDispatcher, new InstallationStageFactory(args, new ProcessManager(), new FileSystemContentProvider(), () =>
            {
                // Passed to the stages so that a stage can end this application, for example after
                // starting the cleanup instance.
                System.Windows.Application.Current.Shutdown();
            }), () =>
            {
                // Used by the finish command to close the installer.
                System.Windows.Application.Current.Shutdown();
            })
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="AppUpdateInstallerViewModel"/>.
        /// </summary>
        /// <param name="argDispatcher">An instance of a <see cref="IDispatcher"/> that can be used to invoke operations on the right thread.</param>
        /// <param name="argStageFactory">An instance of a <see cref="IInstallationStageFactory"/> that will be used to create the installation stage used in completing the installation.</param>
        /// <param name="argShutdownLogic">A delegate providing logic for shutting down the current application.</param>
        public AppUpdateInstallerViewModel(IDispatcher argDispatcher, IInstallationStageFactory argStageFactory, Action argShutdownLogic) : base(argDispatcher, null)
        {
            this.appShutdownLogic = argShutdownLogic;
            // A single stage is added; any composition of steps comes from the stage returned by
            // the factory.
            this.installationProcess = new InstallationProcess(null);
            this.installationProcess.AddInstallationStage(argStageFactory.Create());

            this.installationProcess.StageStarting += this.OnInstallationProcess_StageStarting;
            this.installationProcess.StageFinished += this.OnInstallationProcess_StageFinished;
            this.installationProcess.InstallationFailure += this.OnInstallationProcess_InstallationFailure;
            this.installationProcess.ProgressChange += this.OnInstallationProcess_ProgressChange;

            this.finishInstallationCommand = new Lazy<ICommand>(() =>
            {
                return new RelayCommand((o) =>
                {
                    FinishInstallation();
                });
            });
        }
        #endregion

        #region Events handling
        private void OnInstallationProcess_StageStarting(InstallationProcess argSender, InstallationProgressEventArgs argEA)
        {
            // Shows one point of movement when a stage starts, so the bar visibly advances; capped
            // at 100. Example: a stage starting at 99.5% shows 100, not 100.5.
            Progress = Math.Min(100.0, argEA.PercentComplete + 1.0);
        }

        private void OnInstallationProcess_StageFinished(InstallationProcess argSender, InstallationProgressEventArgs argEA)
        {
            // Max keeps the bar from moving backwards when a finished stage reports less than the
            // +1 shown at its start.
            Progress = Math.Max(Progress, argEA.PercentComplete);
        }

        private void OnInstallationProcess_InstallationFailure(InstallationProcess argSender, InstallationProgressEventArgs argEA)
        {
            InstallationCompleted = true;
            InstallationSucceeded = false;
        }

        private void OnInstallationProcess_ProgressChange(InstallationProcess argSender, InstallationProgressEventArgs argEA)
        {
            Status = argEA.Status;
        }
        #endregion

        #region Commands & Command Logic

        public async Task StartUpdateAsync()
        {
            // The update must not begin while the main application still holds its files open.
            Status = "Waiting for the running processes to close...";

            await WaitForPendingProcessesToFinish();

            // This line is reached even after a failure event, so the "Completed !" status below
            // is shown together with InstallationSucceeded set to false.
            await installationProcess.RunAsync();

            Status = "Completed !";
            InstallationCompleted = true;
        }

        // Defines a series of checks to wait for the pending processes working with the old files to finish
        // before commencing the update.
        private Task WaitForPendingProcessesToFinish()
        {
            // Polls on a background thread so the UI stays responsive; it loops with no timeout
            // until no process with that name remains.
            return Task.Factory.StartNew(() =>
            {
                bool waitForTheProcessToStop = true;

                do
                {
                    Thread.Sleep(500);

                    var processes = Process.GetProcessesByName("ConsoleHoster");
                    waitForTheProcessToStop = processes.Any();
                    foreach (var process in processes)
                    {
                        // Process objects hold handles, so each snapshot is disposed before the
                        // next poll.
                        process.Dispose();
                    }
                }
                while (waitForTheProcessToStop);
            });
        }

        private void FinishInstallation()
        {
            if (appShutdownLogic != null)
            {
                appShutdownLogic();
            }
        }
        #endregion

        #region ViewModelBase

        /// <summary>
        /// Gets or sets a flag indicating whether the installation completed.
        /// </summary>
        public bool InstallationCompleted
        {
            get
            {
                return this.installationCompleted;
            }
            set
            {
                SetPropertyValue("InstallationCompleted", ref this.installationCompleted, value);
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the installation succeeded.
        /// </summary>
        public bool InstallationSucceeded
        {
            get
            {
                return this.installationSucceeded;
            }
            private set
            {
                if (SetPropertyValue("InstallationSucceeded", ref this.installationSucceeded, value))
                {
                    // InstallationFailed is computed from this value, so its change must be raised
                    // here for bindings to update.
                    NotifyPropertyChange("InstallationFailed");
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the installation failed.
        /// </summary>
        public bool InstallationFailed
        {
            get
            {
                return !InstallationSucceeded;
            }
        }

        /// <summary>
        /// Gets the finish installation command.
        /// </summary>
        public ICommand FinishInstallationCommand
        {
            get
            {
                return this.finishInstallationCommand.Value;
            }
        }
        /// <summary>
        /// Gets or sets the current progress of the installation.
        /// </summary>
        public double Progress
        {
            get
            {
                return this.progress;
            }
            private set
            {
                SetPropertyValue("Progress", ref this.progress, value);
            }
        }

        /// <summary>
        /// Gets or sets the current status of the installation.
        /// </summary>
        public string Status
        {
            get
            {
                return this.status;
            }
            set
            {
                SetPropertyValue("Status", ref this.status, value);
            }
        }
        #endregion
    }
}
