using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.Threading;

namespace ConsoleHoster.Common.ViewModel
{
    /// <summary>
    /// Base of the view models: keeps the dispatcher and the logger for the derived view models.
    /// </summary>
    public abstract class ViewModelBase : PropertyChangeNotifierBase
    {
        private readonly IDispatcher dispatcher;
        private readonly ILogger logger;

        protected ViewModelBase(IDispatcher argDispatcher, ILogger argLogger)
        {
            this.dispatcher = argDispatcher;
            this.logger = argLogger;
        }

        /// <summary>
        /// Gets the dispatcher used to invoke operations on the view's thread.
        /// </summary>
        protected IDispatcher Dispatcher
        {
            get
            {
                return this.dispatcher;
            }
        }

        /// <summary>
        /// Gets the logger of the view model; may be null.
        /// </summary>
        protected ILogger Logger
        {
            get
            {
                return this.logger;
            }
        }
    }
}
