/*
 * Holds the free-text status a stage reports with its progress.
 */
using System;

namespace AppUpdateInstaller.Model
{
    public class InstallationStageProgressEventArgs
    {
        public String Status { get; set; }
    }
}
