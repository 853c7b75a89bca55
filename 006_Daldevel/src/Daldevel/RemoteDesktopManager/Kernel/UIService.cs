using System;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The user-interface service as the managers call it: without a window the messages go to the error output.
    /// </summary>
    public static class UIService
    {
        public static bool MainFormReady { get; set; }

        public static void ShowErrorMessage(string message)
        {
            ShowMessage("Error", message);
        }

        public static void ShowValidationMessage(string message)
        {
            ShowMessage("Validation", message);
        }

        public static void ShowWarningMessage(string message)
        {
            ShowMessage("Warning", message);
        }

        /// <summary>
        /// Shows the open panel; without a window nothing is chosen and the callback receives no file.
        /// </summary>
        public static void ShowOpenPanel(string filter, bool allowMultiple, Action<string[]> callback, bool canChooseFiles, bool canChooseDirectories)
        {
            callback(Array.Empty<string>());
        }

        private static void ShowMessage(string kind, string message)
        {
            Console.Error.WriteLine(kind + ": " + message);
        }
    }
}
