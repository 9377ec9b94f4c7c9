/*
 * Declares queries over the current key state: whether one key, any of several keys, or all of
 * several keys are down. Each multi-key query has an overload that takes at least two keys and an
 * overload that takes any enumerable.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace ConsoleHoster.Common.UserInput
{
    public interface IKeyboardStateProvider
    {
        bool IsKeyDown(Key argKey);
        bool AnyOfKeysDown(Key argKey1, Key argKey2, params Key[] argAdditionalKeys);
        bool AnyOfKeysDown(IEnumerable<Key> argKeys);
        bool AllKeysDown(Key argKey1, Key argKey2, params Key[] argAdditionalKeys);
        bool AllKeysDown(IEnumerable<Key> argKeys);
    }
}
