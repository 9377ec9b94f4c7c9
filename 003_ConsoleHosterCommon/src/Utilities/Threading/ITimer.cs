/*
 * Declares a disposable timer contract with a Tick event, a settable Interval, and Start/Stop
 * control.
 */
namespace ConsoleHoster.Common.Utilities.Threading
{
    using System;
    public interface ITimer : IDisposable
    {
        event EventHandler Tick;

        TimeSpan Interval
        {
            get;
            set;
        }

        void Start();

        void Stop();
    }
}
