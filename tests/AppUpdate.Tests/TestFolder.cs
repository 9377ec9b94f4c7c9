using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ConsoleHoster.Common.Utilities;

namespace AppUpdate.Tests
{
    /// <summary>
    /// A new temporary folder with a space in its path, deleted on Dispose.
    /// </summary>
    internal sealed class TestFolder : IDisposable
    {
        public TestFolder()
        {
            this.Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AppUpdate tests " + Guid.NewGuid());
            Directory.CreateDirectory(this.Path);
        }

        public string Path { get; }

        /// <summary>
        /// Creates the folder at the given parts of a path under this folder, and returns its path.
        /// </summary>
        public string Create(params string[] argParts)
        {
            return Directory.CreateDirectory(this.Combine(argParts)).FullName;
        }

        /// <summary>
        /// Writes the content to the file at the given parts of a path, and returns its path.
        /// </summary>
        public string Write(string argContent, params string[] argParts)
        {
            string file = this.Combine(argParts);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, argContent);
            return file;
        }

        public void Dispose()
        {
            Directory.Delete(this.Path, true);
        }

        private string Combine(string[] argParts)
        {
            return System.IO.Path.Combine(this.Path, System.IO.Path.Combine(argParts));
        }
    }

    /// <summary>
    /// Starts, through the program's own <see cref="ProcessManager"/>, a script that writes its
    /// arguments one a line, in place of each executable that the stages ask for, and keeps
    /// those executables.
    /// </summary>
    internal sealed class RecordingProcessManager : IProcessManager
    {
        private readonly IProcessManager processManager = new ProcessManager();
        private readonly string recorder;

        public RecordingProcessManager(TestFolder argFolder)
        {
            // The script stays up a while, so that the stage's WaitForInputIdle finds it running.
            this.recorder = argFolder.Write("#!/bin/sh\nfor arg; do printf '%s\\n' \"$arg\"; done > \"$0.tmp\"\nmv \"$0.tmp\" \"$0.args\"\nsleep 2\n", "recorder.sh");
            using (var chmod = Process.Start("chmod", "+x \"" + this.recorder + "\""))
            {
                chmod.WaitForExit();
            }
        }

        public List<string> Executables { get; } = new List<string>();

        public Process StartProcess(string argExecutable)
        {
            this.Executables.Add(argExecutable);
            return this.processManager.StartProcess(this.recorder);
        }

        public Process StartProcess(string argExecutable, string arguments)
        {
            this.Executables.Add(argExecutable);
            return this.processManager.StartProcess(this.recorder, arguments);
        }

        /// <summary>
        /// Waits up to ten seconds for the script to have run, and returns the arguments it got.
        /// </summary>
        public string[] WaitForArguments()
        {
            string file = this.recorder + ".args";
            for (int i = 0; i < 100 && !File.Exists(file); i++)
            {
                Thread.Sleep(100);
            }
            return File.ReadAllLines(file);
        }
    }
}
