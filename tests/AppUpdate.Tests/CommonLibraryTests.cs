/*
 * Exercises the common library's helpers in isolation: StringUtilities.Format, the
 * SyncronizeCallByLocking extension on Action, FrameworkTimer, RelayCommand, and the
 * SetPropertyValue helpers of PropertyChangeNotifierBase and ViewModelEntityBase. The lock tests
 * run a second thread that holds the lock, with a reset event making sure that thread owns the
 * lock before the call under test starts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ConsoleHoster.Common.Model;
using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.Threading;
using ConsoleHoster.Common.ViewModel;
using Xunit;

namespace AppUpdate.Tests
{
    public class CommonLibraryTests
    {
        [Fact]
        public void FormatKeepsTheBracesOfItsArguments()
        {
            // The braces inside the argument come out as written; only the format string is parsed
            // for placeholders.
            Assert.Equal("Invalid argument: 'a{b}'", StringUtilities.Format("Invalid argument: '{0}'", "a{b}"));
        }

        [Fact]
        public void SyncronizeCallByLockingRunsTheActionUnderTheLock()
        {
            var syncer = new Object();
            bool heldInside = false;
            // Monitor.IsEntered inside the action shows it ran while the current thread held the
            // lock, and the check after it shows the lock was released.
            new Action(() => heldInside = Monitor.IsEntered(syncer)).SyncronizeCallByLocking(syncer, "syncer");

            Assert.True(heldInside);
            Assert.False(Monitor.IsEntered(syncer));
        }

        [Fact]
        public void SyncronizeCallByLockingRefusesWhileAnotherThreadHoldsTheLock()
        {
            var syncer = new Object();
            bool ran = false;
            using (var taken = new ManualResetEventSlim())
            using (var release = new ManualResetEventSlim())
            {
                var holder = new Thread(() => { lock (syncer) { taken.Set(); release.Wait(); } });
                holder.Start();
                // Waiting on taken guarantees the other thread owns the lock before the 50 ms
                // attempt starts.
                taken.Wait();

                // The error names the lock in quotes, and the action must not run.
                var error = Assert.Throws<ApplicationException>(() => new Action(() => ran = true).SyncronizeCallByLocking(syncer, "projects", 50));
                Assert.Contains("'projects'", error.Message);
                Assert.False(ran);

                // Releasing lets the holder leave its lock so that Join can return.
                release.Set();
                holder.Join();
            }
        }

        [Fact]
        public void SyncronizeCallByLockingWithRetriesWaitsForTheLock()
        {
            var syncer = new Object();
            bool ran = false;
            using (var taken = new ManualResetEventSlim())
            {
                // The holder keeps the lock for 700 ms, longer than one 500 ms wait, so the call
                // can only succeed by trying again, which its last argument allows.
                var holder = new Thread(() => { lock (syncer) { taken.Set(); Thread.Sleep(700); } });
                holder.Start();
                taken.Wait();

                new Action(() => ran = true).SyncronizeCallByLocking(syncer, "projects", 500, true);
                Assert.True(ran);
                holder.Join();
            }
        }

        [Fact]
        public void FrameworkTimerTicksBetweenStartAndStop()
        {
            int ticks = 0;
            using (var ticked = new ManualResetEventSlim())
            using (var timer = new FrameworkTimer(TimeSpan.FromMilliseconds(20)))
            {
                timer.Tick += (argSender, argEA) => { Interlocked.Increment(ref ticks); ticked.Set(); };
                // With a 20 ms interval, 100 ms without Start would give several ticks if the
                // timer ran on its own.
                Thread.Sleep(100);
                Assert.Equal(0, ticks);

                timer.Start();
                Assert.True(ticked.Wait(5000));
                timer.Stop();
                // The pause lets a tick already under way finish before the count is taken; after
                // that the count must stay fixed.
                Thread.Sleep(100);
                int ticksAtStop = ticks;
                Thread.Sleep(200);
                Assert.Equal(ticksAtStop, ticks);
            }
        }

        [Fact]
        public void RelayCommandExecutesItsActionAndAsksItsPredicate()
        {
            object executedWith = null;
            var command = new RelayCommand(argParameter => executedWith = argParameter, argParameter => "yes".Equals(argParameter));

            command.Execute("run");
            Assert.Equal("run", executedWith);
            Assert.True(command.CanExecute("yes"));
            Assert.False(command.CanExecute("no"));
            // Without a predicate, CanExecute is true.
            Assert.True(new RelayCommand(argParameter => { }).CanExecute(null));
        }

        [Fact]
        public void SetPropertyValueNotifiesOnlyOnAChange()
        {
            var notifier = new Notifier();
            var changes = new List<string>();
            notifier.PropertyChanged += (argSender, argEA) => changes.Add(argEA.PropertyName);

            // The field starts null, so setting a, a, null, null gives change, none, change, none:
            // two notifications, each carrying the given name.
            Assert.True(notifier.Set("a"));
            Assert.False(notifier.Set("a"));
            Assert.True(notifier.Set(null));
            Assert.False(notifier.Set(null));
            Assert.Equal(new[] { "Name", "Name" }, changes);
        }

        [Fact]
        public void ViewModelEntitySetPropertyValueNotifiesOnlyOnAChange()
        {
            var entity = new Entity(new Model());
            var changes = new List<string>();
            entity.PropertyChanged += (argSender, argEA) => changes.Add(argEA.PropertyName);

            // The same rule holds for a value-type field: count starts at 0, so 1, 1, 2 notifies
            // twice.
            Assert.True(entity.Set(1));
            Assert.False(entity.Set(1));
            Assert.True(entity.Set(2));
            Assert.Equal(new[] { "Count", "Count" }, changes);
        }

        private class Notifier : PropertyChangeNotifierBase
        {
            private string name;

            public bool Set(string argName)
            {
                return SetPropertyValue("Name", ref this.name, argName);
            }
        }

        private class Model : IModelEntity
        {
        }

        private class Entity : ViewModelEntityBase<Model>
        {
            private int count;

            public Entity(Model argModel) : base(argModel)
            {
            }

            public bool Set(int argCount)
            {
                return SetPropertyValue("Count", ref this.count, argCount);
            }
        }
    }
}
