using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ConsoleHoster.Common.Utilities.Threading
{
    /// <summary>
    /// Adapts a WPF Dispatcher to IDispatcher so view models can test thread affinity and run
    /// actions on the dispatcher's thread.
    /// </summary>
    public class ViewModelDispatcher : IDispatcher
    {
        private readonly Dispatcher dispatcher;

        public ViewModelDispatcher(Dispatcher argDispatcher)
        {
            if (argDispatcher == null)
            {
                throw new ArgumentNullException("argDispatcher");
            }

            dispatcher = argDispatcher;
        }

        public bool IsInDispatcherThread()
        {
            // True only when the calling thread owns the dispatcher.
            return dispatcher.CheckAccess();
        }

        public Task BeginInvoke(Action argAction, DispatcherPriority argPriority)
        {
            // The returned Task completes once the queued action has run.
            return dispatcher.BeginInvoke(argAction, argPriority).Task;
        }

        public void Invoke(Action argAction, DispatcherPriority argPriority)
        {
            // Blocks the caller until the action finishes.
            dispatcher.Invoke(argAction, argPriority);
        }
    }
}
