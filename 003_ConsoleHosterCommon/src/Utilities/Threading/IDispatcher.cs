namespace ConsoleHoster.Common.Utilities.Threading
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Threading;

    /// <summary>
    /// Defines the <see cref="IDispatcher" />
    /// </summary>
    public interface IDispatcher
    {
        /// <summary>
        /// Gets a value indicating whether is in dispatcher thread.
        /// </summary>
        bool IsInDispatcherThread();

        /// <summary>
        /// Begins invoking a specific action.
        /// </summary>
        /// <param name="argAction">Action to invoke.</param>
        /// <param name="argPriority">Priority of the action.</param>
        /// <returns>The task.</returns>
        Task BeginInvoke(Action argAction, DispatcherPriority argPriority = DispatcherPriority.Background);

        /// <summary>
        /// Synchronously invokes a specific action.
        /// </summary>
        /// <param name="argAction">Action to invoke.</param>
        /// <param name="argPriority">Priority of the action.</param>
        void Invoke(Action argAction, DispatcherPriority argPriority = DispatcherPriority.Normal);
    }
}
