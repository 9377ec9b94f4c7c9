namespace ConsoleHoster.Common.ViewModel
{
    using System;
    using ConsoleHoster.Common.Model;

    /// <summary>
    /// Defines the <see cref="ConsoleViewModelEventHandler"/> type.
    /// </summary>
    public delegate void ConsoleViewModelEventHandler(IConsoleVM argSender);

    /// <summary>
    /// Defines the <see cref="IConsoleVM" />
    /// </summary>
    public interface IConsoleVM : IConsolePluginApi, IDisposable
    {
        /// <summary>
        /// The closing event.
        /// </summary>
        event ConsoleViewModelEventHandler Closing;

        /// <summary>
        /// The PersistChangesRequest event
        /// </summary>
        event ConsoleViewModelEventHandler PersistChangesRequest;

        /// <summary>
        /// Closes this console.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets or sets the current command.
        /// </summary>
        string CurrentCommand { get; set; }

        /// <summary>
        /// Gets or sets the currently active font settings for this console.
        /// </summary>
        FontSettings CurrentFontSettings { get; set; }
    }

    /// <summary>
    /// Defines the <see cref="IConsolePluginApi" />
    /// </summary>
    public interface IConsolePluginApi
    {
        /// <summary>
        /// Runs the command in this console.
        /// </summary>
        /// <param name="argCommandToRun">The command to run.</param>
        void RunCommand(string argCommandToRun);

        /// <summary>
        /// Appends the given command as new favorite command.
        /// </summary>
        /// <param name="argName">The name of the command.</param>
        /// <param name="argCommandText">The command to add.</param>
        void AddFavoriteCommand(string argName, string argCommandText);

        /// <summary>
        /// Appends the given string to the current command, if desired.
        /// </summary>
        /// <param name="argCommandPart">The string to append.</param>
        void AppendCommand(string argCommandPart);

        /// <summary>
        /// Gets the name of this console.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the current folder the console is running in.
        /// </summary>
        string CurrentFolder { get; }

        /// <summary>
        /// Gets the command manager of this console.
        /// </summary>
        ICommandHandlingManager CommandManager { get; }
    }


    /// <summary>
    /// Defines the <see cref="IStateRestorable" />
    /// </summary>
    public interface IStateRestorable
    {
        /// <summary>
        /// Saves the current state.
        /// </summary>
        void SaveState();

        /// <summary>
        /// Restores the saved state.
        /// </summary>
        void RestoreState();
    }
}
