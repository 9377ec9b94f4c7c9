using System;
using System.Linq;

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

        /// <summary>
        /// Escapes string format non-escaped curly braces.
        /// NOTE: This implementation is not 100% correct. The best way to solve this problem
        /// would be to implement an equivalent of Java's MessageFormat pattern as Microsoft implemented
        /// the String.Format that follows a totally different rules.
        /// </summary>
        private static string[] EscapeFormatArgs(string[] args)
        {
            // If any parameter contains a curly brace sequence (other then the one used to demark
            // the template parameter), then we need to escape *both* opening and closing curly 
            // braces - by replaces such curly brace sequence with its escaped equivalent,
            // i.e. replaces '{' -> '{{' and '}' -> '}}'.

            string[] escapedParameters = null;
            // A null args array stays null and is handed to string.Format as such.
            if (args != null)
            {
                escapedParameters = args.Select(item => EscapeFormatParameter(item)).ToArray();
            }

            return escapedParameters;
        }

        private static string EscapeFormatParameter(string argParameter)
        {
            string escapedParameter = argParameter;

            // Null elements are kept as null instead of being replaced.
            if (escapedParameter != null)
            {
                // Each brace is doubled on its own, without checking whether it is paired.
                escapedParameter = escapedParameter.Replace("{", "{{").Replace("}", "}}");
            }

            return escapedParameter;
        }
    }
}
