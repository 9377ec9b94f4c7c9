namespace ConsoleHoster.Common.Utilities
{
    /// <summary>
    /// An <see cref="ILogger" /> that prefixes each message with the name of its component and hands
    /// it to the wrapped logger. Without a wrapped logger nothing is logged.
    /// </summary>
    public class ComponentLogger : ILogger
    {
        private readonly string componentName;
        private readonly ILogger logger;

        /// <summary>
        /// Creates a new instance of <see cref="ComponentLogger"/>.
        /// </summary>
        /// <param name="argComponentName">The name of the component that logs.</param>
        /// <param name="argLogger">The logger the messages are handed to; may be null.</param>
        public ComponentLogger(string argComponentName, ILogger argLogger)
        {
            this.componentName = argComponentName;
            this.logger = argLogger;
        }

        public void LogError(string argFormat, params string[] args)
        {
            if (this.logger != null)
            {
                this.logger.LogError(this.AddComponentName(argFormat), args);
            }
        }

        public void LogWarning(string argFormat, params string[] args)
        {
            if (this.logger != null)
            {
                this.logger.LogWarning(this.AddComponentName(argFormat), args);
            }
        }

        public void LogMessage(string argFormat, params string[] args)
        {
            if (this.logger != null)
            {
                this.logger.LogMessage(this.AddComponentName(argFormat), args);
            }
        }

        /// <summary>
        /// The wrapped logger belongs to the caller, so it is not disposed here.
        /// </summary>
        public void Dispose()
        {
        }

        private string AddComponentName(string argFormat)
        {
            return this.componentName + ": " + argFormat;
        }
    }
}
