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

        public static void ShowErrorMessage(string message, bool showDetails, bool topMost)
        {
            ShowMessage("Error", message);
        }

        /// <summary>
        /// Shows a message with a button that runs an action; without a window nobody presses it.
        /// </summary>
        public static void ShowMessageWithAction(string message, string details, string buttonText, EventHandler action)
        {
            ShowMessage("Message", message + " " + details);
        }

        /// <summary>
        /// Asks a yes/no question with a warning; without a window the default button (Yes) answers.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowYesNoWarningMessage(string message)
        {
            ShowMessage("Warning", message);
            return System.Windows.Forms.DialogResult.Yes;
        }

        /// <summary>
        /// Offers to retry; without a window nobody can set things right, so it does not retry.
        /// </summary>
        public static bool ShowRetryMessage(string message)
        {
            ShowMessage("Retry", message);
            return false;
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
    }
}
