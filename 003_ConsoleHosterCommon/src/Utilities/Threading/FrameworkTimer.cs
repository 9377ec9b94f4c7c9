/*
 * Exposes a System.Threading.Timer through ITimer and raises Tick from the timer's thread-pool
 * callback. The timer stays idle until Start.
 */
using System;
using System.Threading;

namespace ConsoleHoster.Common.Utilities.Threading
{
    public class FrameworkTimer : ITimer, IDisposable
    {
        public event EventHandler Tick;

        private readonly Timer timer;
        private TimeSpan interval;

        public FrameworkTimer(TimeSpan argInterval)
        {
            // This constructor leaves the timer with no due time, so it does not fire before
            // Start.
            timer = new Timer(OnTimerCallback);
            Interval = argInterval;
        }

        public void Start()
        {
            // Interval is read only here, so changing it while running takes effect on the next
            // Start.
            timer.Change(Interval, Interval);
        }

        public void Stop()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        private void OnTimerCallback(object state)
        {
            // The local copy keeps a handler removed after the null check from causing a null
            // call.
            EventHandler timerTick = Tick;
            if (timerTick != null)
            {
                timerTick(this, EventArgs.Empty);
            }
        }

        public TimeSpan Interval
        {
            get { return interval; }
            set { interval = value; }
        }
    }
}
