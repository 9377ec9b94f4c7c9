namespace AppUpdateInstaller.Model
{
    /// <summary>
    /// Defines a basic contract for a factory capable of creating a <see cref="IInstallationStage"/> instance.
    /// </summary>
    public interface IInstallationStageFactory
    {
        /// <summary>
        /// Creates a <see cref="IInstallationStage"/> instance.
        /// </summary>
        /// <returns>A <see cref="IInstallationStage"/> instance.</returns>
        IInstallationStage Create();
    }
}
