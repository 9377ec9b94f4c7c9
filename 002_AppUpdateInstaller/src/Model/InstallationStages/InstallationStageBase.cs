/*
 * Common base for concrete stages. It holds the injected process manager, file system provider and
 * optional shutdown action, and raises ProgressChanged for derived classes. By default a stage has
 * no rollback and no finalizer. RollBack, RollBackAsync and FinalizeStage throw
 * NotSupportedException unless they are overridden. Callers such as InstallationProcess and
 * CompositeStage check SupportsRollback and HasFinalizerStage before calling them, so a subclass
 * that overrides a method must also override the matching flag.
 */
using System;
using System.Threading.Tasks;

using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.IO;

namespace AppUpdateInstaller.Model.InstallationStages
{
    internal abstract class InstallationStageBase : IInstallationStage
    {
        private IFileSystemContentProvider fileSystemContentProvider;
        private IProcessManager processManager;
        private Action shutdownAction;
        public event InstallationStageProgressEventHandler ProgressChanged;

        public InstallationStageBase(IProcessManager argProcessManager,
            IFileSystemContentProvider argFileSystemContentProvider, Action argShutdownLogic)
        {
            if (argProcessManager == null)
            {
                throw new ArgumentNullException(nameof(argProcessManager));
            }
            if (argFileSystemContentProvider == null)
            {
                throw new ArgumentNullException(nameof(argFileSystemContentProvider));
            }
            fileSystemContentProvider = argFileSystemContentProvider;
            processManager = argProcessManager;
            shutdownAction = argShutdownLogic;
        }

        public abstract void Run();

        public virtual void RollBack()
        {
            throw new NotSupportedException();
        }

        public virtual Task RollBackAsync()
        {
            throw new NotSupportedException();
        }

        public virtual void FinalizeStage()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs the synchronous Run on a task-pool task. An exception from Run surfaces when the
        /// returned task is awaited.
        /// </summary>
        public virtual Task RunAsync()
        {
            return Task.Factory.StartNew(new Action(Run));
        }

        protected void NotifyProgressChange(InstallationStageProgressEventArgs argEA)
        {
            // Copies the handler to a local first, so an unsubscribe between the null check and
            // the call can't cause a null invocation.
            InstallationStageProgressEventHandler handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, argEA);
            }
        }

        protected IFileSystemContentProvider FileSystemContentProvider
        {
            get
            {
                return fileSystemContentProvider;
            }
        }

        protected IProcessManager ProcessManager
        {
            get
            {
                return processManager;
            }
        }

        protected Action ShutdownAction
        {
            get
            {
                return shutdownAction;
            }
        }

        public virtual Boolean SupportsRollback { get { return false; } }

        public virtual Boolean HasFinalizerStage { get { return false; } }
    }
}
