namespace AppUpdateInstaller.Model
{
    /// <summary>
    /// Defines a method responsible for reporting progress of the installation process.
    /// </summary>
    /// <param name="argSender">The process that triggered the event.</param>
    /// <param name="argEA">The arguments associated with the event.</param>
    public delegate void InstallationProgressEventHandler(InstallationProcess argSender, InstallationProgressEventArgs argEA);
}
