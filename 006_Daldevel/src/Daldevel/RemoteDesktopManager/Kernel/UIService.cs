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

        public static void ShowWarningMessage(string message, bool logException)
        {
            ShowWarningMessage(message);
        }

        public static void ShowMessage(string message)
        {
            ShowMessage("Information", message);
        }

        public static void ShowErrorMessage(string message, string details)
        {
            ShowErrorMessage(message + " " + details);
        }

        public static void ShowErrorMessage(string message, bool logException, bool showDetails)
        {
            ShowErrorMessage(message);
        }

        /// <summary>
        /// Asks whether the VPN that stayed open its time is closed; without a window nobody answers and it stays open.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowVPNAutocloseConfirmation(Business.Connection connection)
        {
            ShowMessage("VPN", "Close the VPN of " + connection.Name + "?");
            return System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Shows the gateways to pick from; without a window none is picked.
        /// </summary>
        public static (System.Windows.Forms.DialogResult, string[]) ShowSelectDaldevelGatewayAlternates(ConnectionEngine engine, System.Collections.Generic.List<Business.DaldevelGateway> gateways, string[] selectedIDs, bool includeAdvancedColumns, bool highlightDefault)
        {
            return (System.Windows.Forms.DialogResult.Cancel, new string[0]);
        }

        /// <summary>
        /// Waits while the VPN comes up, showing a countdown in a window; without one it only waits.
        /// </summary>
        public static void ShowWaitingForVPN(int seconds, string customMessage)
        {
            Sleep(seconds * 1000);
        }

        /// <summary>
        /// Asks for the AppleScript that a batch action runs on each entry; without a window none is given.
        /// </summary>
        public static string GetBatchActionCustomAppleScript(ConnectionEngine engine)
        {
            return null;
        }

        public static void Sleep(int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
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
    }
}
