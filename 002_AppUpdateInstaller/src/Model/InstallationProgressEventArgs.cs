/*
 * Event data for the process-level events: the stage concerned, a completion percentage and an
 * optional status text. The constructor rejects a null stage and any percentage outside 0 to 100,
 * inclusive at both ends.
 */
using System;

using AppUpdateInstaller.Model.InstallationStages;

namespace AppUpdateInstaller.Model
{
    public sealed class InstallationProgressEventArgs : EventArgs
    {
        private Double percentComplete;
        private IInstallationStage sender;
        private String status;

        /// <summary>
        /// InstallationProcess passes integer percentages here, which widen to Double.
        /// </summary>
        public InstallationProgressEventArgs(IInstallationStage argSender, Double argCompletenessPercentage, String argStatus = null)
        {
            if (argSender == null)
            {
                throw new ArgumentNullException(nameof(argSender));
            }
            if (argCompletenessPercentage < 0 || argCompletenessPercentage > 100)
            {
                throw new ArgumentOutOfRangeException(nameof(argCompletenessPercentage));
            }
            this.sender = argSender;
            this.percentComplete = argCompletenessPercentage;
            this.status = argStatus;
        }

        public Double PercentComplete
        {
            get
            {
                return percentComplete;
            }
        }

        public String Status
        {
            get
            {
                return status;
            }
        }
    }
}
