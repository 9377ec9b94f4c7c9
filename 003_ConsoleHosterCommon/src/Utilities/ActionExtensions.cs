/*
 * Runs a delegate while holding a Monitor lock on a caller-supplied object. The lock is taken with
 * a timed TryEnter, and an ApplicationException naming the object is thrown when it cannot be
 * obtained. The shorter overload forwards with no object name.
 */
using System;
using System.Threading;

namespace ConsoleHoster.Common.Utilities
{
    public static class ActionExtensions
    {
        public static void SyncronizeCallByLocking(this Action argAction,
                                                    object argLock,
                                                    string argObjectName,
                                                    int argTimeoutMilliseconds = 1000,
                                                    bool argUseRetries = false)
        {
            bool lockAcquired = false;
            int retries = 3;
            // Makes at most three attempts, each waiting up to argTimeoutMilliseconds. Without
            // retries only one is made: with the default 1000 ms it fails after about 1 s, and
            // with retries after about 3 s.
            for (; retries > 0; retries--)
            {
                if (Monitor.TryEnter(argLock, argTimeoutMilliseconds))
                {
                    lockAcquired = true;
                    break;
                }

                // Exit in case when we are not allowed to retry.
                if (!argUseRetries)
                {
                    break;
                }
            } // for

            // Exit in case when the lock could not be acquired.
            if (!lockAcquired)
            {
                throw new ApplicationException(String.Format(@"Unable to lock the object: '{0}'", argObjectName));
            }

            try
            {
                argAction();
            }
            finally
            {
                // Runs in finally, so the lock is released even when the action throws.
                Monitor.Exit(argLock);
            }
        }

        public static void SyncronizeCallByLocking(this Action argAction,
                                                   object argLock,
                                                   int argTimeoutMilliseconds = 1000,
                                                   bool argUseRetries = false)
        {
            // A null name formats as empty quotes in the failure message.
            SyncronizeCallByLocking(argAction, argLock, null, argTimeoutMilliseconds, argUseRetries);
        }
    }
}
