/*
 * Declares how to register a string callback for a command string, with one method for
 * pre-processing and one for post-processing.
 */
using System;

namespace ConsoleHoster.Common.Model
{
    public interface ICommandHandlingManager
    {
        void RegisterPostProcessCommandHandler(string argCommand, Action<string> argHandler);
        void RegisterPreProcessCommandHandler(string argCommand, Action<string> argHandler);
    }
}
