/*
 * Declares a keyboard dispatcher in which handlers are keyed by hit key, held keys and a context
 * string. Each handler receives a key-state provider and returns a bool, and unregistering and
 * handling input also return a bool.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ConsoleHoster.Common.UserInput
{
    public interface IKeyboardInputHandler
    {
        void RegisterHandler(Key argHitKey, IEnumerable<Key> argHeldKeys, string argContext, Func<IKeyboardStateProvider, bool> argHandler);

        bool UnregisterHandler(Key argHitKey, IEnumerable<Key> argHeldKeys, string argContext);

        bool HandleKeyboardInput(Key argHitKey, string argContext);
    }
}
