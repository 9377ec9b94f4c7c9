using System;
using System.Threading.Tasks;

namespace AppUpdateInstaller.Model.InstallationStages
{
    /// <summary>
    /// Source is the stage that raised the event; the event arguments carry only the status text.
    /// </summary>
    public delegate void InstallationStageProgressEventHandler(IInstallationStage source, InstallationStageProgressEventArgs argEA);

    /// <summary>
    /// A stage must not throw from its SupportsRollback or HasFinalizerStage flags. Callers invoke
    /// RollBack and FinalizeStage only when the matching flag is true.
    /// </summary>
    public interface IInstallationStage
    {
        event InstallationStageProgressEventHandler ProgressChanged;
        void Run();
        Task RunAsync();
        void RollBack();
        Task RollBackAsync();
        void FinalizeStage();
        Boolean SupportsRollback { get; }
        Boolean HasFinalizerStage { get; }
    }
}
