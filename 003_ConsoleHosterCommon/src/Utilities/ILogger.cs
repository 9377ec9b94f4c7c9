namespace ConsoleHoster.Common.Utilities
{
    using System;

    /// <summary>
    /// Defines the <see cref="ILogger" />
    /// </summary>
    public interface ILogger : IDisposable
    {
        /// <summary>
        /// Prints an error.
        /// </summary>
        /// <param name="argFormat">The format to use.</param>
        /// <param name="args">Any arguments to print.</param>
        void LogError(string argFormat, params string[] args);

        /// <summary>
        /// Prints a warning.
        /// </summary>
        /// <param name="argFormat">The format to use.</param>
        /// <param name="args">Any arguments to print.</param>
        void LogWarning(string argFormat, params string[] args);

        /// <summary>
        /// Prints a message.
        /// </summary>
        /// <param name="argFormat">The format to use.</param>
        /// <param name="args">Any arguments to print.</param>
        void LogMessage(string argFormat, params string[] args);
    }
}
