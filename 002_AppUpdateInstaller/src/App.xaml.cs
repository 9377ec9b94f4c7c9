/*
 * Opens the installer window with the command-line arguments and shows exceptions left unhandled
 * in a message box.
 */
using System;
using System.Windows;

namespace AppUpdateInstaller
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Subscribed before OnStartup, so argument errors thrown while building the window are
            // shown too.
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            var window = new MainWindow(e.Args);
            window.Show();
        }

        // Catch unhandled exceptions and show a message box
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ToString carries the type, message and stack trace.
            var message = String.Format("Failed to update the application. Reason: {0}", (e.ExceptionObject as System.Exception).ToString());
            MessageBox.Show(message);
        }
    }
}
