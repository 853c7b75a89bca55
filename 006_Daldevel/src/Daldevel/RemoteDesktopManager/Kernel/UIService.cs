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

        public static void ShowMessage(string kind, string message)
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

        /// <summary>
        /// The app's windows are made: without a window they never are.
        /// </summary>
        public static bool Initialized { get; set; }

        public static Theme Theme { get; set; } = Theme.Light;

        public static void ShowMessage(string message)
        {
            ShowMessage("Message", message);
        }

        /// <summary>
        /// Shows a progress message until HideWaitProgress; without a window the message is written out.
        /// </summary>
        public static void ShowWaitProgress(string message)
        {
            ShowMessage("Progress", message);
        }

        public static void HideWaitProgress()
        {
        }

        /// <summary>
        /// Asks the user to pick one of the choices; without a window the prompt answers its default button (OK) and
        /// its first choice.
        /// </summary>
        public static (System.Windows.Forms.DialogResult, int) ShowGenericCommandLinkPrompt(Drawing.Image image, string message, string[] choices)
        {
            ShowMessage("Prompt", message);
            return (System.Windows.Forms.DialogResult.OK, 0);
        }

        /// <summary>
        /// Asks for the system vault's folder that the images go to; without a window they go to its root.
        /// </summary>
        public static Core.ISelectedImagesToMigrateResult ShowMigrateVaultCustomImages()
        {
            return new MigrateImagesAnswer(string.Empty, null);
        }

        /// <summary>
        /// Shows the images to pick those to migrate; without a window every image is picked, to the vault's root.
        /// </summary>
        public static Core.ISelectedImagesToMigrateResult ShowMigrateCertainCustomImages(ConnectionEngine engine, IEnumerable<byte[]> images)
        {
            return new MigrateImagesAnswer(string.Empty, images.Select(bytes => new Business.CustomImageInfo { OriginalByteArray = bytes }).ToList());
        }

        /// <summary>
        /// Asks what to do with an image the vault holds already; without a window the vault's image is used, for
        /// every duplicate.
        /// </summary>
        public static Core.ISelectedDuplicateImageResult ShowMigrateDuplicateCustomImages(Drawing.Image image, string folder)
        {
            return new DuplicateImageAnswer();
        }

        private sealed record MigrateImagesAnswer(string Folder, List<Business.CustomImageInfo> Images) : Core.ISelectedImagesToMigrateResult
        {
            public bool Canceled => false;
        }

        private sealed class DuplicateImageAnswer : Core.ISelectedDuplicateImageResult
        {
            public bool ApplyToAllDuplicates => true;

            public int Result => 0;
        }
    }
}
