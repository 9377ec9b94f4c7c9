namespace ConsoleHoster.Common.Utilities
{
    using System.Diagnostics;

    /// <summary>
    /// Defines the <see cref="IProcessManager" />
    /// </summary>
    public interface IProcessManager
    {
        /// <summary>
        /// Starts the given process.
        /// </summary>
        /// <param name="argExecutable">The executable to run.</param>
        /// <returns>The created process.</returns>
        Process StartProcess(string argExecutable);

        /// <summary>
        /// Starts the given process.
        /// </summary>
        /// <param name="argExecutable">The executable to run.</param>
        /// <param name="arguments">The arguments to supply.</param>
        /// <returns>The created process.</returns>
        Process StartProcess(string argExecutable, string arguments);
    }
}
