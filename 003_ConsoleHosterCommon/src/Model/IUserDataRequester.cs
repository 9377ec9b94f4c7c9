/*
 * Declares a contract that exposes a WPF Window through a read-only property.
 */
using System.Windows;

namespace ConsoleHoster.Common.Model
{
    public interface IUserDataRequester
    {
        Window View { get; }
    }
}
