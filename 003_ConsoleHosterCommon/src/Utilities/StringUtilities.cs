using System;

namespace ConsoleHoster.Common.Utilities
{
    public static class StringUtilities
    {
        /// <summary>
        /// The arguments are handed to string.Format as they are: it does not parse them, so a
        /// brace in an argument, e.g. "a{b}", reaches the output unchanged.
        /// </summary>
        public static string Format(string argFormat, params string[] args)
        {
            return string.Format(argFormat, args);
        }
    }
}
