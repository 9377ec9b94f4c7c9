/*
 * Declares a lookup that returns a configuration value for a string key.
 */
namespace ConsoleHoster.Common.Model.Configuration
{
    public interface IConfigurationSettingsProvider
    {
        string GetConfigurationValue(string argKey);
    }
}
