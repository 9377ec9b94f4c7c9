/*
 * Runs an ordered list of installation stages once and reports its progress through four events.
 * Stages are queued with AddInstallationStage until RunAsync starts; after that, any change
 * throws. RunAsync runs each stage in turn. When a stage fails, it undoes the stages that passed,
 * newest first, raises InstallationFailure and stops. Progress is the share of passed stages in
 * whole percent. Finalizer steps run at the end, whether the run succeeded or failed.
 */
using AppUpdateInstaller.Model.InstallationStages;
using ConsoleHoster.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AppUpdateInstaller.Model
{
    public sealed class InstallationProcess
    {
        /// <summary>
        /// Name given to the ComponentLogger, so that this class's log lines can be told apart.
        /// </summary>
        private const String loggingComponentName = "InstallationProcess";

        /// <summary>
        /// Kept in insertion order, which is the order the stages run in.
        /// </summary>
        private LinkedList<IInstallationStage> stages = new LinkedList<IInstallationStage>();
        /// <summary>
        /// Only incremented after a stage succeeds. It is the numerator of every progress
        /// percentage.
        /// </summary>
        private Int32 stagesPassed;
        /// <summary>
        /// Guards installationStarted and the stage list between AddInstallationStage and RunAsync.
        /// </summary>
        private Object installationProcessSyncer = new Object();
        /// <summary>
        /// Set once by RunAsync and never cleared, so a process object can run only once.
        /// </summary>
        private Boolean installationStarted = false;
        private ILogger logger;
        public event InstallationProgressEventHandler StageStarting;
        public event InstallationProgressEventHandler StageFinished;
        public event InstallationProgressEventHandler InstallationFailure;
        public event InstallationProgressEventHandler ProgressChange;

        public InstallationProcess(ILogger argLogger)
        {
            this.logger = new ComponentLogger(loggingComponentName, argLogger);
        }

        /// <summary>
        /// The check runs once before the lock, to fail fast, and again inside it, so a stage can't
        /// be appended after RunAsync has set the flag.
        /// </summary>
        public void AddInstallationStage(IInstallationStage argStage)
        {
            ValidateInstallationStage();
            if (argStage == null)
            {
                throw new ArgumentNullException(nameof(argStage));
            }
            lock (installationProcessSyncer)
            {
                ValidateInstallationStage();
                stages.AddLast(argStage);
            }
        }

        public async Task RunAsync()
        {
            // A second call returns at once without raising events.
            if (installationStarted) return;
            lock (installationProcessSyncer)
            {
                installationStarted = true;
            }
            logger.LogMessage("Starting installation process...");
            
            // A stack, so enumerating it yields the passed stages newest first, and they are
            // undone in reverse order of running.
            Stack<IInstallationStage> executedStages = new Stack<IInstallationStage>(stages.Count);
            foreach (IInstallationStage stage in stages)
            {
                NotifyStageStarting(stage);
                // A failing stage has already been rolled back inside TryRunStageAsync, so this
                // loop covers only earlier stages that passed.
                if (!await TryRunStageAsync(stage))
                {
                    logger.LogWarning("Starting to roll-back already passed stages");
                    foreach (IInstallationStage stageToRollBack in executedStages.Where(item => item.SupportsRollback))
                    {
                        logger.LogWarning("Trying to roll-back stage: '{0}'", stageToRollBack.ToString());
                        // Rolling back stops at the first rollback that throws, and older stages
                        // are left as they are.
                        if (!TryRollbackStage(stageToRollBack)) break;
                    }
                    logger.LogWarning("Installation failed");
                    NotifyInstallationFailure(stage);
                    break;
                }
                executedStages.Push(stage);
                stagesPassed++;
                logger.LogMessage("Installation stage '{0}' has passed successfully", stage.ToString());
                NotifyStageFinished(stage);
            }
            // Reached after success and after the failure break alike. It iterates every added
            // stage, including any that never ran.
            FinalizeInstallation();
        }

        private void FinalizeInstallation()
        {
            foreach (IInstallationStage stage in stages)
            {
                if (stage.HasFinalizerStage)
                {
                    stage.FinalizeStage();
                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing. The process listens to the stage's ProgressChanged
        /// only while it runs, and the finally unsubscribes even when it fails.
        /// </summary>
        private async Task<Boolean> TryRunStageAsync(IInstallationStage argStage)
        {
            Boolean returnValue = false;
            argStage.ProgressChanged += NotifyProgressChange;
            try
            {
                logger.LogMessage("Starting installation stage: '{0}'", argStage.ToString());
                await argStage.RunAsync();
                returnValue = true;
            }
            catch (Exception ex)
            {
                logger.LogError("Installation stage: '{0}' has failed with reason: '{1}'", argStage.ToString(), ex.ToString());
                TryRollbackStage(argStage);
            }
            finally
            {
                argStage.ProgressChanged -= NotifyProgressChange;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns true when the stage has no rollback, so "nothing to undo" counts as success.
        /// </summary>
        private Boolean TryRollbackStage(IInstallationStage argStage)
        {
            Boolean hasRollbackPassed = true;
            if (argStage.SupportsRollback)
            {
                try
                {
                    logger.LogWarning("Trying to rollback failed installation stage: {0}", argStage.ToString());
                    argStage.RollBack();
                }
                catch (Exception ex)
                {
                    hasRollbackPassed = false;
                    logger.LogWarning("Rollback of the faild installation stage: '{0}' has failed, with exception: {1}",
                        argStage.ToString(), ex.ToString());
                }
            }
            return hasRollbackPassed;
        }

        private void ValidateInstallationStage()
        {
            if (installationStarted) throw new ApplicationException("Installation have been started. No changes to the installation stages are allowed at this point");
        }

        private void NotifyStageStarting(IInstallationStage argStage)
        {
            InstallationProgressEventHandler handler = this.StageStarting;
            if (handler != null)
            {
                // Uses the count passed before this stage. With 1 of 3 done, this gives (100 * 1)
                // / 3 = 33, because integer division truncates.
                handler(this, new InstallationProgressEventArgs(argStage,
                    (100 * stagesPassed) / stages.Count, null));
            }
        }

        private void NotifyInstallationFailure(IInstallationStage argStage)
        {
            InstallationProgressEventHandler handler = this.InstallationFailure;
            if (handler != null)
            {
                // Failure always reports 0 percent, whatever had passed.
                handler(this, new InstallationProgressEventArgs(argStage,
                    0, null));
            }
        }

        private void NotifyStageFinished(IInstallationStage argStage)
        {
            InstallationProgressEventHandler handler = this.StageFinished;
            if (handler != null)
            {
                handler(this, new InstallationProgressEventArgs(argStage, GetCurrentProgress(), null));
            }
        }

        private void NotifyProgressChange(IInstallationStage argStage, InstallationStageProgressEventArgs argEA)
        {
            InstallationProgressEventHandler handler = this.ProgressChange;
            if (handler != null)
            {
                handler(this, new InstallationProgressEventArgs(argStage,
                    GetCurrentProgress(), argEA.Status));
            }
        }

        /// <summary>
        /// Never called when stages is empty, because the foreach in RunAsync raises no events
        /// then, so the division is never by zero.
        /// </summary>
        private Int32 GetCurrentProgress()
        {
            return (100 * stagesPassed) / stages.Count;
        }
    }
}
