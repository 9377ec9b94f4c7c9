using AppUpdateInstaller.ViewModel;
using ConsoleHoster.Common.Utilities.Threading;
using System;
using System.Windows;

namespace AppUpdateInstaller
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Fields & Properties
        // The view model used by the main window.
        private readonly AppUpdateInstallerViewModel viewModel;
        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Used by the XAML designer; null arguments pass the factory only in design mode.
        /// </summary>
        public MainWindow() :
            this(null)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="MainWindow"/>.
        /// </summary>
        /// <param name="args">The arguments required in creating the <see cref="IInstallationStage"/> instance used during the installation.</param>
        public MainWindow(string[] args)
        {
            // The view model is created before InitializeComponent so that the DataContext is set
            // before the bindings load.
            this.viewModel = new AppUpdateInstallerViewModel(new ViewModelDispatcher(this.Dispatcher), args);
            this.DataContext = viewModel;
            InitializeComponent();
        }

        #endregion

        #region Event handling
        /// <summary>
        /// The update starts when the window loads, so the window is visible during the wait and
        /// the copy. async void means exceptions reach the dispatcher and not this caller.
        /// </summary>
        private async void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            await this.viewModel.StartUpdateAsync();
        }
        #endregion
    }
}
