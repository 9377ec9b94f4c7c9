/*
 * Declares a serializable exception that adds nothing to Exception beyond its constructors.
 */
using System;
using System.Runtime.Serialization;

namespace ConsoleHoster.Common.Utilities.Threading
{
    [Serializable]
    public class ConcurrentResourceAccessException : Exception
    {
        public ConcurrentResourceAccessException()
        {
        }

        public ConcurrentResourceAccessException(String message)
            : base(message)
        {
        }

        public ConcurrentResourceAccessException(String message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Lets binary serialization rebuild the exception from SerializationInfo, which
        /// [Serializable] needs for it to cross boundaries.
        /// </summary>
        protected ConcurrentResourceAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
