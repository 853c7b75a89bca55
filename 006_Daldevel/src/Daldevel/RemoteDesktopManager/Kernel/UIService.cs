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

        /// <summary>
        /// Shows the credentials of a contact for editing; without a window they stay as they are.
        /// </summary>
        public static void EditContactCredentials(ConnectionEngine engine, Business.Connection connection, Business.CredentialInfo credentialInfo, bool isViewMode)
        {
        }

        /// <summary>
        /// Shows the overrides of an entry for editing; without a window they stay as they are.
        /// </summary>
        public static void EditConnectionOverride(ConnectionEngine engine, Business.Connection connection, Business.OverrideMode mode)
        {
        }

        /// <summary>
        /// Shows a progress message while the action runs; without a window the action simply runs.
        /// </summary>
        public static void ShowWaitProgress(string message, Action action)
        {
            action();
        }

        /// Hides the app's windows behind the lock; without a window the lock is only reported.
        /// </summary>
        public static void LockUI()
        {
            ShowMessage("Lock", "The application is locked.");
        }

        /// <summary>
        /// Redraws the entries' views; without a window there is none.
        /// </summary>
        public static void RefreshView()
        {
        }

        private static void ShowMessage(string kind, string message)
        {
            Console.Error.WriteLine(kind + ": " + message);
        }

        /// <summary>
        /// Shows the catalogue of reports to pick one; without a window none is picked.
        /// </summary>
        public static Managers.ReportDescriptor ShowSelectReport(ConnectionEngine engine)
        {
            return null;
        }

        /// <summary>
        /// Shows a report in its window; without a window nothing is shown.
        /// </summary>
        public static void ShowReport(ConnectionEngine engine, Managers.ReportDescriptor report, bool showOptions)
        {
        }

        public static void ShowErrorMessage(string message, bool showDetails, bool isModal)
        {
            ShowErrorMessage(message);
        }

        public static void ShowMessage(string message)
        {
            ShowMessage("Information", message);
        }

        /// <summary>
        /// Asks the user to confirm; without a window the default button (yes) answers.
        /// </summary>
        public static bool ShowConfirmationMessage(string message)
        {
            ShowMessage("Confirmation", message);
            return true;
        }

        /// <summary>
        /// Shows what a synchronizer did; without a window it goes to the error output.
        /// </summary>
        public static void ShowSyncResult(string message)
        {
            ShowMessage("Synchronizer", message);
        }

        /// <summary>
        /// Shows the progress of a background task in the status bar; without a window there is none.
        /// </summary>
        public static void ShowBackgroundWaitProgress(int current, int total, string message)
        {
        }

        /// <summary>
        /// Shows a progress message while the app works; without a window there is none.
        /// </summary>
        public static void ShowWaitProgress(string message, Business.WaitProgressMode mode = Business.WaitProgressMode.MarqueeProgressBar)
        {
        }

        public static void HideWaitProgress()
        {
        }

        /// <summary>
        /// Quits the app, as its menu does.
        /// </summary>
        public static void ExitApplication()
        {
            AppKit.NSApplication.SharedApplication.Terminate(null);
        }
    }
}
