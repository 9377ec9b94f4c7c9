namespace AppUpdateInstaller.Model
{
    /// <summary>
    /// Enumerates the various modes of operation for the installation application.
    /// </summary>
    public enum InstallerMode
    {
        /// <summary>
        /// Indicates that the archive exracting mode is active.
        /// </summary>
        ExtractArchive,

        /// <summary>
        /// Indicates that the update binaries mode is active.
        /// </summary>
        UpdateBinaries,

        /// <summary>
        /// Indicates that the update folder cleanup process is active.
        /// </summary>
        CleanupUpdateBinaries
    }
}
