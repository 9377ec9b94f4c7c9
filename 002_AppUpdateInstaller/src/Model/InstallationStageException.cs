/*
 * Exception type for stage failures, derived from ApplicationException. It has the standard
 * constructor set, including the protected serialization one that [Serializable] deserialization
 * needs.
 */
using System;
using System.Runtime.Serialization;

namespace AppUpdateInstaller.Model
{
    [Serializable]
    public class InstallationStageException : ApplicationException
    {
        public InstallationStageException() : base() { }

        public InstallationStageException(String message) : base(message) { }

        public InstallationStageException(String message, Exception inner)
            : base(message, inner) { }

        protected InstallationStageException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
