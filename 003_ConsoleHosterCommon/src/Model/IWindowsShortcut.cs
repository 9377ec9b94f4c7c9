/*
 * Declares a disposable shortcut with a settable target, arguments and working directory, a
 * read-only shortcut file path, and a Save method that takes a path.
 */
using System;

namespace ConsoleHoster.Common.Model
{
    public interface IWindowsShortcut : IDisposable
    {
        string Arguments { get; set; }
        string ShortCutFile { get; }
        string Target { get; set; }
        string WorkingDirectory { get; set; }

        void Save(string argPath);
    }
}
