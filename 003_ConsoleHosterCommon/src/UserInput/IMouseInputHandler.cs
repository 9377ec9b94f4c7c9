/*
 * Declares handling of a mouse button event with a click count and context string, returning a
 * bool.
 */
using System.Windows.Input;

namespace ConsoleHoster.Common.UserInput
{
    public interface IMouseInputHandler
    {
        bool HandleMouseInput(MouseButton argButton, MouseButtonState argState, int argClickCount, string argContext);
    }
}
