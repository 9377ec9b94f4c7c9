using System;

namespace ConsoleHoster.Common.Utilities
{
    /// <summary>
    /// Throws ArgumentNullException carrying the given parameter name when the argument is null.
    /// </summary>
    public static class ValidationManager
    {
        public static void RequireArgumentNotNull(object argParameter, string argParamName)
        {
            if (argParameter == null)
            {
                throw new ArgumentNullException(argParamName);
            }
        }
    }
}
