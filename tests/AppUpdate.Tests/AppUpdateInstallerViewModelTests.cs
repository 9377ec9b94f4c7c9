/*
 * Drives AppUpdateInstallerViewModel end to end with one real RemoveUpdateFolderStage, served by a
 * stub factory. The tests check the status, progress and completion flags it exposes, and that the
 * shutdown action runs only when the finish command is executed. The first test lets the stage
 * pass; the second makes its Run throw.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using AppUpdateInstaller.Model;
using AppUpdateInstaller.Model.InstallationStages;
using AppUpdateInstaller.ViewModel;
using ConsoleHoster.Common.Utilities.IO;
using Xunit;

namespace AppUpdate.Tests
{
    public class AppUpdateInstallerViewModelTests
    {
        [Fact]
        public async Task StartUpdateShowsTheStageStatusCompletesAndFinishShutsDown()
        {
            using (var folder = new TestFolder())
            {
                int shutdowns = 0;
                // The stage is built with a null shutdown action, so shutdowns counts only the
                // calls the view model makes.
                var viewModel = new AppUpdateInstallerViewModel(null, new StageFactory(CreateStage(folder)), () => shutdowns++);
                var statuses = new List<string>();
                viewModel.PropertyChanged += (argSender, argEA) =>
                {
                    if (argEA.PropertyName == "Status")
                    {
                        statuses.Add(viewModel.Status);
                    }
                };

                await viewModel.StartUpdateAsync();

                Assert.Contains("Removing update sources...", statuses);
                Assert.Equal("Completed !", viewModel.Status);
                Assert.True(viewModel.InstallationCompleted);
                Assert.Equal(100, viewModel.Progress);
                Assert.False(viewModel.InstallationFailed);
                // Completing the update does not shut down by itself; only the finish command
                // below does.
                Assert.Equal(0, shutdowns);

                viewModel.FinishInstallationCommand.Execute(null);
                Assert.Equal(1, shutdowns);
            }
        }

        [Fact]
        public async Task AStageThatThrowsLeavesTheInstallationFailed()
        {
            using (var folder = new TestFolder())
            {
                var stage = CreateStage(folder);
                // The folder is deleted after the stage is built because the stage's constructor
                // refuses a missing update folder, so the failure comes from Run instead.
                Directory.Delete(Path.Combine(folder.Path, "update folder"), true);
                var viewModel = new AppUpdateInstallerViewModel(null, new StageFactory(stage), null);

                await viewModel.StartUpdateAsync();

                Assert.True(viewModel.InstallationFailed);
                // A failed installation still counts as completed.
                Assert.True(viewModel.InstallationCompleted);
            }
        }

        /// <summary>
        /// The stage of the CleanupUpdateBinaries mode, as the factory builds it.
        /// </summary>
        private static IInstallationStage CreateStage(TestFolder argFolder)
        {
            argFolder.Write("new", "update folder", "lib", "shared.txt");
            return new RemoveUpdateFolderStage(Path.Combine(argFolder.Path, "update folder"), argFolder.Create("app binaries"),
                new FileSystemContentProvider(), new RecordingProcessManager(argFolder), null);
        }

        /// <summary>
        /// Always hands back the same stage, so the test controls what the view model runs.
        /// </summary>
        private sealed class StageFactory : IInstallationStageFactory
        {
            private readonly IInstallationStage stage;

            public StageFactory(IInstallationStage argStage)
            {
                this.stage = argStage;
            }

            public IInstallationStage Create()
            {
                return this.stage;
            }
        }
    }
}
