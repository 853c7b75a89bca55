/*
 * Reads and writes plain text on the macOS general pasteboard, the clipboard shared by all
 * applications.
 */
using AppKit;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The system's clipboard.
    /// </summary>
    public static class ClipboardManager
    {
        public static string GetText()
        {
            // Gives null when the pasteboard holds no string.
            return NSPasteboard.GeneralPasteboard.GetStringForType(NSPasteboard.NSPasteboardTypeString);
        }

        public static void Copy(ConnectionEngine engine, string text)
        {
            // AppKit requires clearing before writing; it also drops any other content types left
            // on the pasteboard.
            NSPasteboard.GeneralPasteboard.ClearContents();
            NSPasteboard.GeneralPasteboard.SetStringForType(text, NSPasteboard.NSPasteboardTypeString);
        }
    }
}
