using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.IO;
using System.Threading.Tasks;

namespace AppUpdateInstaller.Model
{
    /// <summary>
    /// Defines a method responsible for reporting progress during a given installation stage.
    /// </summary>
    /// <param name="argSender">The object that triggered the event.</param>
    /// <param name="argEA">The arguments associated with the event.</param>
    public delegate void InstallationStageProgressEventHandler(IInstallationStage argSender, InstallationStageProgressEventArgs argEA);

    /// <summary>
    /// Basic contract for any object that is part of the application's installation procedure.
    /// </summary>
    public interface IInstallationStage
    {
        /// <summary>
        /// Event triggered when the current installation stage' progress changed.
        /// </summary>
        event InstallationStageProgressEventHandler ProgressChanged;

        /// <summary>
        /// Runs the specified stage synchronously.
        /// </summary>
        void Run();

        /// <summary>
        /// Runs the specified stage asynchronously.
        /// </summary>
        Task RunAsync();

        /// <summary>
        /// Indicates whether the stage supports rollback.
        /// </summary>
        bool SupportsRollback
        {
            // Checked before RollBack is called; stages returning false don't revert their
            // changes.
            get;
        }

        /// <summary>
        /// If the stage supports rollback, invokes the rollback logic required in reverting the stage's state.
        /// </summary>
        void RollBack();

        /// <summary>
        /// Asynchronously invokes the rollback logic required in reverting the stage's state if the stage supports rollbacks.
        /// </summary>
        Task RollBackAsync();

        /// <summary>
        /// Indicates whether the deliverd staged defines a finalizer stage.
        /// </summary>
        bool HasFinalizerStage
        {
            // When true, the runner is expected to call FinalizeStage after the stage has run.
            get;
        }

        /// <summary>
        /// When overriden by a derived class, this method is used to perform any finalization operations requireded by the derived stage.
        /// </summary>
        void FinalizeStage();
    }
}
