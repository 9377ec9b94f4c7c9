/*
 * Runs each installer mode's stages on a real temporary folder, then checks what they leave on
 * disk, which executable they start with which arguments, and that they ask for shutdown once. The
 * modes form a hand-off chain. Extracting the package starts the new installer with
 * UpdateBinaries, that mode starts the installer again with CleanupUpdateBinaries, and cleanup
 * starts the application. Further tests drive InstallationProcess with scripted stages to pin its
 * order of run, rollback and finalize. The last test checks the stages' constructor argument
 * checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using AppUpdateInstaller.Model;
using AppUpdateInstaller.Model.InstallationStages;
using ConsoleHoster.Common.Utilities;
using ConsoleHoster.Common.Utilities.IO;
using Xunit;

namespace AppUpdate.Tests
{
    /// <summary>
    /// Each mode runs the stage that InstallationStageFactory.Create builds for it, through
    /// InstallationProcess, as the installer's view model runs it.
    /// </summary>
    public class InstallerModeTests
    {
        /// <summary>
        /// The real provider, so the stages touch the disk.
        /// </summary>
        private readonly IFileSystemContentProvider fileSystem = new FileSystemContentProvider();
        /// <summary>
        /// Counts Shutdown calls; xUnit builds a new instance for each test, so the count starts at
        /// 0 in each.
        /// </summary>
        private int shutdowns;

        [Fact]
        public async Task ExtractArchiveUnpacksTheUpdateKeepsTheDataAndStartsTheNewInstaller()
        {
            using (var folder = new TestFolder())
            {
                string binaries = folder.Create("app binaries");
                string package = folder.Create("update package");
                // The installer file marks which extracted folder holds the update.
                folder.Write("installer", "content", "AppUpdateInstaller.exe");
                folder.Write("data", "content", "lib", "data.txt");
                string archive = Path.Combine(package, "update.zip");
                // The archive is built from the contents of content, so those files sit at the
                // root of the unpacked update.
                ZipFile.CreateFromDirectory(Path.Combine(folder.Path, "content"), archive);
                var processManager = new RecordingProcessManager(folder);
                // The factory names projects.xml relative to the current directory.
                File.WriteAllText("projects.xml", "<projects />");
                List<string> statuses;
                try
                {
                    // Both stages report the same status, which the first assertion below expects
                    // twice.
                    statuses = await this.Run(new CompositeStage(
                        new ExtractPackageStage(archive, binaries, processManager, this.fileSystem, this.Shutdown),
                        new KeepNecessaryDataStage(archive, binaries, processManager, this.fileSystem, this.Shutdown, "projects.xml")));
                }
                finally
                {
                    // The file sits in the test's current directory, so it is removed even when a
                    // stage fails.
                    File.Delete("projects.xml");
                }

                Assert.Equal(new[] { "Extracting update package...", "Extracting update package..." }, statuses);
                // Each stage leaves one new folder in the package folder: the unpacked update and
                // the kept data.
                string[] newFolders = Directory.GetDirectories(package);
                Assert.Equal(2, newFolders.Length);
                // The update folder is told apart by its installer file, since the names of the
                // new folders are not known in advance.
                string updateFolder = newFolders.Single(item => File.Exists(Path.Combine(item, "AppUpdateInstaller.exe")));
                Assert.Equal("data", File.ReadAllText(Path.Combine(updateFolder, "lib", "data.txt")));
                string keptFolder = newFolders.Single(item => item != updateFolder);
                Assert.Equal("<projects />", File.ReadAllText(Path.Combine(keptFolder, "projects.xml")));
                // Only the installer from the unpacked folder is started; its arguments name the
                // next mode, the binaries folder and then the update folder.
                Assert.Equal(new[] { Path.Combine(updateFolder, "AppUpdateInstaller.exe") }, processManager.Executables);
                Assert.Equal(new[] { "UpdateBinaries", binaries, updateFolder }, processManager.WaitForArguments());
                Assert.Equal(1, this.shutdowns);
            }
        }

        [Fact]
        public async Task UpdateBinariesCopiesTheUpdateOverTheBinariesAndStartsTheCleanup()
        {
            using (var folder = new TestFolder())
            {
                string binaries = folder.Create("app binaries");
                string update = folder.Create("update folder");
                // keep.txt has no counterpart in the update, so it must survive; shared.txt is
                // overwritten, and added.txt needs its sub folder created.
                folder.Write("kept", "app binaries", "keep.txt");
                folder.Write("old", "app binaries", "lib", "shared.txt");
                folder.Write("new", "update folder", "lib", "shared.txt");
                folder.Write("added", "update folder", "lib", "sub", "added.txt");
                var processManager = new RecordingProcessManager(folder);

                await this.Run(new UpdateBinariesStage(binaries, update, this.fileSystem, processManager, this.Shutdown));

                Assert.Equal("kept", File.ReadAllText(Path.Combine(binaries, "keep.txt")));
                Assert.Equal("new", File.ReadAllText(Path.Combine(binaries, "lib", "shared.txt")));
                Assert.Equal("added", File.ReadAllText(Path.Combine(binaries, "lib", "sub", "added.txt")));
                // The installer is now started from the updated binaries, with the folders swapped
                // for the cleanup mode: update first, binaries second.
                Assert.Equal(new[] { Path.Combine(binaries, "AppUpdateInstaller.exe") }, processManager.Executables);
                Assert.Equal(new[] { "CleanupUpdateBinaries", update, binaries }, processManager.WaitForArguments());
                Assert.Equal(1, this.shutdowns);
            }
        }

        [Fact]
        public async Task CleanupUpdateBinariesDeletesTheUpdateFolderAndStartsTheApplication()
        {
            using (var folder = new TestFolder())
            {
                string binaries = folder.Create("app binaries");
                string update = folder.Create("update folder");
                folder.Write("new", "update folder", "lib", "shared.txt");
                var processManager = new RecordingProcessManager(folder);

                await this.Run(new RemoveUpdateFolderStage(update, binaries, this.fileSystem, processManager, this.Shutdown));

                // The update folder is gone, and the application is started from the binaries.
                Assert.False(Directory.Exists(update));
                Assert.Equal(new[] { Path.Combine(binaries, "ConsoleHoster.exe") }, processManager.Executables);
                // The recorder got no arguments, so its file is empty.
                Assert.Empty(processManager.WaitForArguments());
                Assert.Equal(1, this.shutdowns);
            }
        }

        [Fact]
        public async Task AFailingStageRollsBackNewestFirstReportsTheFailureAndStillFinalizes()
        {
            var log = new List<string>();
            var process = new InstallationProcess(null);
            foreach (var stage in new[] { "A", "B", "C" })
            {
                process.AddInstallationStage(new RecordingStage(stage, log, stage == "C", false));
            }
            var starting = new List<double>();
            var finished = new List<double>();
            var failures = new List<double>();
            process.StageStarting += (argSender, argEA) => starting.Add(argEA.PercentComplete);
            process.StageFinished += (argSender, argEA) => finished.Add(argEA.PercentComplete);
            process.InstallationFailure += (argSender, argEA) => failures.Add(argEA.PercentComplete);

            await process.RunAsync();

            // All three stages are rolled back newest first, C included although its Run failed,
            // and all are then finalized in the order they were added.
            Assert.Equal(new[] { "run A", "run B", "run C", "rollback C", "rollback B", "rollback A", "finalize A", "finalize B", "finalize C" }, log);
            // Each stage is a third of the run, so the starting percentages are 0, 33 and 66. Only
            // A and B finish, and the single failure event reports 0.
            Assert.Equal(new double[] { 0, 33, 66 }, starting);
            Assert.Equal(new double[] { 33, 66 }, finished);
            Assert.Equal(new double[] { 0 }, failures);
            // Once run, the process refuses new stages.
            Assert.Throws<ApplicationException>(() => process.AddInstallationStage(new RecordingStage("D", log, false, false)));
        }

        [Fact]
        public async Task RollbackStopsAtTheFirstPassedStageWhoseRollbackThrows()
        {
            var log = new List<string>();
            var process = new InstallationProcess(null);
            process.AddInstallationStage(new RecordingStage("A", log, false, false));
            // B throws from RollBack, and C throws from Run.
            process.AddInstallationStage(new RecordingStage("B", log, false, true));
            process.AddInstallationStage(new RecordingStage("C", log, true, false));

            await process.RunAsync();

            // The rollback of B throws, so A is never rolled back, yet every stage is still
            // finalized.
            Assert.Equal(new[] { "run A", "run B", "run C", "rollback C", "rollback B", "finalize A", "finalize B", "finalize C" }, log);
        }

        [Fact]
        public void StagesRefuseMissingPathsAndTheCurrentDirectory()
        {
            using (var folder = new TestFolder())
            {
                // The real manager is used, since each constructor here is expected to throw.
                var processManager = new ProcessManager();
                string existing = folder.Path;
                string missing = Path.Combine(folder.Path, "missing");
                string archive = folder.Write("zip", "update.zip");

                // ExtractPackageStage and KeepNecessaryDataStage throw FileNotFoundException for a
                // missing archive and DirectoryNotFoundException for a missing binaries folder.
                Assert.Throws<FileNotFoundException>(() => new ExtractPackageStage(missing, existing, processManager, this.fileSystem, null));
                Assert.Throws<DirectoryNotFoundException>(() => new ExtractPackageStage(archive, missing, processManager, this.fileSystem, null));
                Assert.Throws<FileNotFoundException>(() => new KeepNecessaryDataStage(missing, existing, processManager, this.fileSystem, null));
                Assert.Throws<DirectoryNotFoundException>(() => new KeepNecessaryDataStage(archive, missing, processManager, this.fileSystem, null));
                // UpdateBinariesStage reports either missing folder as an ArgumentException.
                Assert.Throws<ArgumentException>(() => new UpdateBinariesStage(missing, existing, this.fileSystem, processManager, null));
                Assert.Throws<ArgumentException>(() => new UpdateBinariesStage(existing, missing, this.fileSystem, processManager, null));
                // RemoveUpdateFolderStage also refuses the current directory as its update folder,
                // the folder it deletes.
                Assert.Throws<ArgumentException>(() => new RemoveUpdateFolderStage(missing, existing, this.fileSystem, processManager, null));
                Assert.Throws<ArgumentException>(() => new RemoveUpdateFolderStage(Directory.GetCurrentDirectory(), existing, this.fileSystem, processManager, null));
                Assert.Throws<DirectoryNotFoundException>(() => new RemoveUpdateFolderStage(existing, missing, this.fileSystem, processManager, null));
            }
        }

        /// <summary>
        /// Passed to the stages as their shutdown action.
        /// </summary>
        private void Shutdown()
        {
            this.shutdowns++;
        }

        /// <summary>
        /// Runs the stage, checks that it passed, and returns the statuses that it reported.
        /// </summary>
        private async Task<List<string>> Run(IInstallationStage argStage)
        {
            var process = new InstallationProcess(null);
            var statuses = new List<string>();
            bool failed = false;
            // Each progress event adds its status, so a stage that reports twice appears twice.
            process.ProgressChange += (argSender, argEA) => statuses.Add(argEA.Status);
            process.InstallationFailure += (argSender, argEA) => failed = true;
            process.AddInstallationStage(argStage);
            await process.RunAsync();
            // A failure event fails the test, even though RunAsync returns normally after a
            // failure.
            Assert.False(failed);
            return statuses;
        }

        /// <summary>
        /// A stage that writes what is done with it to a log, and throws from Run or RollBack when
        /// told to.
        /// </summary>
        private sealed class RecordingStage : IInstallationStage
        {
            private readonly string name;
            private readonly List<string> log;
            private readonly bool runFails;
            private readonly bool rollbackFails;

            public RecordingStage(string argName, List<string> argLog, bool argRunFails, bool argRollbackFails)
            {
                this.name = argName;
                this.log = argLog;
                this.runFails = argRunFails;
                this.rollbackFails = argRollbackFails;
            }

            /// <summary>
            /// Subscriptions are dropped, so this stage never reports progress.
            /// </summary>
            public event InstallationStageProgressEventHandler ProgressChanged
            {
                add { }
                remove { }
            }

            /// <summary>
            /// Both are true, so the process rolls back and finalizes every instance.
            /// </summary>
            public bool SupportsRollback => true;

            public bool HasFinalizerStage => true;

            public void Run()
            {
                this.Record("run", this.runFails);
            }

            public Task RunAsync()
            {
                // Task.Run turns an exception from Run into a faulted task rather than throwing
                // from this call.
                return Task.Run(new Action(this.Run));
            }

            public void RollBack()
            {
                this.Record("rollback", this.rollbackFails);
            }

            public Task RollBackAsync()
            {
                return Task.Run(new Action(this.RollBack));
            }

            public void FinalizeStage()
            {
                this.Record("finalize", false);
            }

            private void Record(string argAction, bool argFails)
            {
                // The action is logged before it throws, so a failing run or rollback still shows
                // in the log.
                this.log.Add(argAction + " " + this.name);
                if (argFails)
                {
                    throw new InvalidOperationException(argAction + " " + this.name);
                }
            }
        }
    }
}
