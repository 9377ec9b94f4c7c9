/*
 * Declares user prompts: two confirmations return a bool, the second adding a details text and
 * header, and a third call only shows a message. Icons come through an optional delegate that
 * defaults to null.
 */
using System;
using System.Windows.Media;

namespace ConsoleHoster.Common.Notifications
{
    public interface IUserInteractionManager
    {
        bool Confirm(string argMessage, string argCaption, Func<ImageSource> argIconProvider = null);
        bool ConfirmWithDetails(string argMessage, string argCaption, string argOptionalDetails, string argDetailsHeader, Func<ImageSource> argIconProvider = null);
        void ShowMessage(string argMessage);
    }
}
