/*
 * Groups several stages so they act as one. Run, RollBack and FinalizeStage walk the children in
 * the order given. RollBack and FinalizeStage skip children whose flags say they don't apply. Each
 * child's progress events are re-raised with the composite as sender. SupportsRollback and
 * HasFinalizerStage are true when any child's flag is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AppUpdateInstaller.Model.InstallationStages
{
    internal sealed class CompositeStage : IInstallationStage
    {
        private LinkedList<IInstallationStage> stages;
        public event InstallationStageProgressEventHandler ProgressChanged;

        public CompositeStage(params IInstallationStage[] argStages)
        {
            if (argStages == null)
            {
                throw new ArgumentNullException(nameof(argStages));
            }
            // An empty array is accepted and makes a stage that does nothing. A null element
            // throws NullReferenceException on the subscription below.
            stages = new LinkedList<IInstallationStage>(argStages);
            foreach (IInstallationStage stage in stages)
            {
                stage.ProgressChanged += OnStageProgressChanged;
            }
        }

        /// <summary>
        /// Hands a child's progress on as the composite's own.
        /// </summary>
        private void OnStageProgressChanged(IInstallationStage argSender, InstallationStageProgressEventArgs argEA)
        {
            InstallationStageProgressEventHandler handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, argEA);
            }
        }

        public void Run()
        {
            // Runs synchronously. An exception from a child stops the remaining children and
            // passes to the caller.
            ForEachStage((IInstallationStage stage) => { stage.Run(); });
        }

        public Task RunAsync()
        {
            // Runs the whole sequence on a single task, so the children run one after another, not
            // in parallel.
            return Task.Factory.StartNew(new Action(Run));
        }

        public void RollBack()
        {
            // Walks forward in running order, not reversed. If a child's rollback throws, the
            // later children are not rolled back.
            ForEachStage((IInstallationStage stage) =>
            {
                if (stage.SupportsRollback)
                {
                    stage.RollBack();
                }
            });
        }

        public Task RollBackAsync()
        {
            return Task.Factory.StartNew(new Action(RollBack));
        }

        public void FinalizeStage()
        {
            ForEachStage((IInstallationStage stage) =>
            {
                if (stage.HasFinalizerStage)
                {
                    stage.FinalizeStage();
                }
            });
        }

        private void ForEachStage(Action<IInstallationStage> argAction)
        {
            for (LinkedListNode<IInstallationStage> node = stages.First; node != null; node = node.Next)
            {
                argAction(node.Value);
            }
        }

        public Boolean SupportsRollback
        {
            get
            {
                return stages.Any((IInstallationStage item) => item.SupportsRollback);
            }
        }

        public Boolean HasFinalizerStage
        {
            get
            {
                return stages.Any((IInstallationStage item) => item.HasFinalizerStage);
            }
        }
    }
}
