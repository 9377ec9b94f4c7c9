/*
 * Declares a named plug-in with load and unload steps, plus activate, deactivate and folder-change
 * callbacks that each receive the console plug-in API.
 */
using ConsoleHoster.Common.ViewModel;

namespace ConsoleHoster.Common.Plugins
{
    public interface IPlugin
    {
        string Name { get; }
        void Load();
        void Unload();

        void Activate(IConsolePluginApi argConsole);
        void Deactivate(IConsolePluginApi argConsole);
        void OnFolderChanged(IConsolePluginApi argConsole);
    }
}
