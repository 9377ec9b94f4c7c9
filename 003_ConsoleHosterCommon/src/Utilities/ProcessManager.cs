/*
 * Starts processes through Process.Start. Stages receive it as IProcessManager, which lets the
 * tests swap in a manager that records the executables instead.
 */
namespace ConsoleHoster.Common.Utilities
{
    using System.Diagnostics;

    /// <summary>
    /// Starts processes through <see cref="Process" />.
    /// </summary>
    public class ProcessManager : IProcessManager
    {
        public Process StartProcess(string argExecutable)
        {
            return Process.Start(argExecutable);
        }

        public Process StartProcess(string argExecutable, string arguments)
        {
            return Process.Start(argExecutable, arguments);
        }
    }
}
