using System;
using System.Windows.Forms;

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

        /// <summary>
        /// The main window; none in this build.
        /// </summary>
        public static Forms.IFrmMain FrmMain { get; set; }

        /// <summary>
        /// The answer that the prompts give: without a window, the dialog's default button (Yes, OK) unless one is set.
        /// </summary>
        public static DialogResult? PromptAnswer { get; set; }

        public static DialogResult ShowYesNoWarningMessage(string message)
        {
            return Prompt(message, DialogResult.Yes);
        }

        public static DialogResult ShowOKCancelWarningMessage(string message)
        {
            return Prompt(message, DialogResult.OK);
        }

        private static DialogResult Prompt(string message, DialogResult defaultButton)
        {
            ShowMessage("Warning", message);
            return PromptAnswer ?? defaultButton;
        }

        /// <summary>
        /// Hides the app's windows behind the lock screen, which unlocks the app once each check set up passes: the
        /// application password (which opens the options that it encrypts), Touch ID and the code of each second factor;
        /// the data source opens then. Without a window the password and the codes are asked with ShowLoginPassword.
        /// </summary>
        public static void LockUI()
        {
            ShowMessage("Lock", "The application is locked.");
            var password = Managers.LockManager.CanLockWithApplicationPassword ? ShowLoginPassword("Application password", null, null, null, true) : null;
            if ((Managers.LockManager.CanLockWithApplicationPassword && (password == null || !Managers.LockManager.ValidateApplicationLogon(password)))
                || (Managers.LockManager.CanLockWithFingerprint && !Services.LocalAuthenticationHelper.EvaluatePolicy(true, "Unlock").HasSucceeded))
            {
                return;
            }

            // The second factors are kept in the sensitive options, which the local key that the password opened reads.
            Managers.LockManager.DecryptOptions(password);
            if (!Business.Shared.Managers.LocalEncryptionManager.IsReady)
            {
                return;
            }

            if (!Managers.OptionManager.OptionSensitive.IsLoaded)
            {
                Managers.OptionManager.LoadSensitiveOptions();
            }

            var secondFactors = new[]
            {
                (Business.TwoFactorAuthenticationType.GoogleAuthenticator, Managers.LockManager.GoogleAuthenticatorKey),
                (Business.TwoFactorAuthenticationType.Yubikey, Managers.LockManager.Yubikey),
                (Business.TwoFactorAuthenticationType.Duo, Managers.LockManager.DuoAuthenticationAccountName)
            };
            foreach (var factor in secondFactors.Where(factor => !string.IsNullOrEmpty(factor.Item2) && Managers.TwoFactorManager.Find(factor.Item1) == null))
            {
                ShowMessage("Lock", $"The second factor {factor.Item1} is not supported on this platform: the application stays locked.");
            }

            if (secondFactors.All(factor => string.IsNullOrEmpty(factor.Item2)
                || Managers.LockManager.EnsureDataSourceUnlockedTwoFactor(null, new Business.TwoFactorInfo { AuthenticationType = factor.Item1, Secret = factor.Item2 })))
            {
                Managers.LockManager.IsLocked = false;
                ShowMessage("Lock", "The application is unlocked.");
                if (Managers.ConnectionManager.DataSource == null)
                {
                    Managers.DataSourceManager.OpenDefaultDataSource();
                }
            }
        }

        /// <summary>
        /// Redraws the entries' views; without a window there is none.
        /// </summary>
        public static void RefreshView()
        {
        }

        /// <summary>
        /// Redraws the main window's views, as the window is asked to; without a window there is none.
        /// </summary>
        public static void RefreshView(this Forms.IFrmMain frmMain, bool reload)
        {
            RefreshView();
        }

        private static void ShowMessage(string kind, string message)
        {
            Console.Error.WriteLine(kind + ": " + message);
        }

        /// <summary>
        /// The report that the report selector picks without a window, by the name of its kind (none unless a run names one).
        /// </summary>
        public static string SelectedReportName { get; set; }

        /// <summary>
        /// Shows the catalogue of reports to pick one; without a window the one that SelectedReportName names is picked.
        /// </summary>
        public static Managers.ReportDescriptor ShowSelectReport(ConnectionEngine engine)
        {
            return SelectedReportName == null ? null : Managers.ReportManager.GetReportDescriptorByReportType(SelectedReportName);
        }

        /// <summary>
        /// Shows a report's page in its window, after the report's options when asked; without a window the system opens
        /// the page, and there are no options to show.
        /// </summary>
        public static void ShowReport(ConnectionEngine engine, Managers.ReportDescriptor report, bool showOptions)
        {
            AppKit.NSWorkspace.SharedWorkspace.OpenUrl(Foundation.NSUrl.FromFilename(report.FileName));
        }

        /// <summary>
        /// Asks a question with a button per option; without a window the first (default) option answers.
        /// </summary>
        public static T ShowDynamicOptionsMessage<T>(string question, string details, (string header, T value)[] options)
        {
            ShowMessage("Question", question);
            return options[0].value;
        }

        /// <summary>
        /// Asks to confirm; without a window the default button (OK) answers.
        /// </summary>
        public static bool ShowConfirmationMessage(string message, bool topMost = true)
        {
            ShowMessage("Confirmation", message);
            return (PromptAnswer ?? DialogResult.OK) is DialogResult.OK or DialogResult.Yes;
        }

        /// <summary>
        /// Redraws the main menu after its shortcuts changed; without a window there is none to redraw.
        /// </summary>
        public static void RefreshMainMenu()
        {
        }

        public static bool WillPromptForCertificate { get; set; }

        /// <summary>
        /// The quick-find window is shown.
        /// </summary>
        public static bool QuickFindWindowVisible { get; set; }

        /// <summary>
        /// How the main window shows the entries.
        /// </summary>
        public static Business.ViewMode ViewMode { get; set; }

        /// <summary>
        /// The prompt to go offline is not shown (while the user works offline on purpose).
        /// </summary>
        public static bool DisablePromptGoOffline { get; set; }

        public static void ShowErrorMessage(string message, bool topMost = false, bool showFix = false, bool logException = false, bool showDetails = false)
        {
            ShowErrorMessage(message);
        }

        /// <summary>
        /// Says what to install and where to find it.
        /// </summary>
        public static void ShowRequiredInstall(string message, string url, Daldevel.Drawing.Image image)
        {
            ShowMessage("Required", message + " " + url);
        }

        /// <summary>
        /// A message with a button that runs an action; without a window the button is not pressed.
        /// </summary>
        public static void ShowMessageWithAction(string message, string details, string actionText, EventHandler action)
        {
            ShowMessage("Message", message + (string.IsNullOrEmpty(details) ? string.Empty : " " + details));
        }

        /// <summary>
        /// The data source's schema is damaged; without a window the default button (Cancel) answers.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowSchemaError(ConnectionEngine engine, Exception exception)
        {
            ShowErrorMessage(exception.Message);
            return System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// The data source cannot be reached: go offline? Without a window the default button answers: offline when offered.
        /// </summary>
        public static bool ShowGoOfflinePrompt(Business.DataSources.BaseConnectionDataSource dataSource, Exception exception, string message, bool allowOffline, bool largeMode)
        {
            ShowErrorMessage(message ?? exception.Message);
            return allowOffline;
        }

        /// <summary>
        /// The data source cannot be reached; without a window the default button (Cancel) answers.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowUnableToConnectToDataSource(Business.DataSources.BaseConnectionDataSource dataSource, Exception exception, string message, bool allowOffline, bool largeMode)
        {
            ShowErrorMessage(message ?? exception.Message);
            return System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Brings the window back from the dock; without a window there is none.
        /// </summary>
        public static void RestoreApplication(object form)
        {
        }

        /// <summary>
        /// Asks a yes-or-no question; without a window the question is written out and answered as set for the prompts, else no.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowYesNoQuestionMessage(string message)
        {
            ShowMessage("Question", message);
            return PromptAnswer ?? System.Windows.Forms.DialogResult.No;
        }

        /// <summary>
        /// Shows entries to pick one; without a window none is picked.
        /// </summary>
        public static T ShowSelectEntry<T>(ConnectionEngine engine, Business.Connection[] connections, bool allowMultiple) where T : class
        {
            return null;
        }

        /// <summary>
        /// Asks for the values of the auto-fill fields marked to prompt; without a window the prompt is cancelled (null).
        /// </summary>
        public static Business.WebCustomAutoFillHtmlItem[] ShowWebCustomAutoFillPrompt(ConnectionEngine engine, Business.WebCustomAutoFillHtmlItem[] items)
        {
            return null;
        }

        public static void ShowErrorMessage(string message, bool showDetails, bool isModal)
        {
            ShowErrorMessage(message);
        }

        /// <summary>
        /// Asks the user to confirm; without a window the default button (yes) answers.
        /// </summary>
        public static bool ShowConfirmationMessage(string message)
        {
            ShowMessage("Confirmation", message);
            return (PromptAnswer ?? DialogResult.OK) is DialogResult.OK or DialogResult.Yes;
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

        /// <summary>
        /// Offers to retry; without a window it retries only when the answer set for the prompts is Retry.
        /// </summary>
        public static bool ShowRetryMessage(string message)
        {
            ShowMessage("Retry", message);
            return PromptAnswer == DialogResult.Retry;
        }

        /// <summary>
        /// Asks yes, no or cancel; without a window the default button (the first, yes) answers.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowYesNoCancelMessage(Daldevel.Drawing.Image image, string message, string yesText, string noText, string cancelText)
        {
            ShowMessage("Question", message);
            return PromptAnswer ?? System.Windows.Forms.DialogResult.Yes;
        }

        /// <summary>
        /// Shows the message before the session opens and asks its pass code; without a window nobody types it, so the
        /// session opens only when no pass code is asked.
        /// </summary>
        public static bool PromptBeforeConnectionMessage(ConnectionEngine engine, Business.ConnectionEvents events)
        {
            ShowMessage("Message", events.BeforeConnectionPromptMessage);
            return string.IsNullOrEmpty(events.BeforeConnectionPassCode);
        }

        /// <summary>
        /// Shows the message before the session opens with a field for an answer; without a window nobody answers.
        /// </summary>
        public static (bool Canceled, string Variable) PromptBeforeConnectionMessageWithVariable(ConnectionEngine engine, Business.ConnectionEvents events, Business.EventMessagePromptMode mode)
        {
            ShowMessage("Message", events.BeforeConnectionPromptMessage);
            return (true, null);
        }

        /// <summary>
        /// Makes the main window; without a window the application is ready at once.
        /// </summary>
        public static void Initialize()
        {
            MainFormReady = true;
        }

        /// <summary>
        /// Shows the first-start guide; without a window there is none to show.
        /// </summary>
        public static void StartOnBoarding()
        {
        }

        /// <summary>
        /// Asks for a password, in a modal session (the app can be quit while it waits); without a window the next line of
        /// the standard input answers (none at its end).
        /// </summary>
        public static string ShowLoginPassword(string title, Daldevel.Drawing.Image image, string userName, string message, bool topMost)
        {
            ShowMessage("Password", title);
            var session = AppKit.NSApplication.SharedApplication.BeginModalSession(null);
            try
            {
                return Console.In.ReadLine();
            }
            finally
            {
                AppKit.NSApplication.SharedApplication.EndModalSession(session);
            }
        }

        /// <summary>
        /// Offers to refresh the vaults of the data source; without a window the offer is not taken.
        /// </summary>
        public static void DoPromptRefreshAllVaults(ConnectionEngine engine)
        {
        }

        /// <summary>
        /// Asks whether to trust a server's certificate (OK: this time, Yes: always, No: refuse, Abort: refuse and close the
        /// application); without a window the default button, No, answers.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowCertificatePrompt(ConnectionEngine engine, System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, System.Net.Security.SslPolicyErrors? errors)
        {
            ShowMessage("Certificate", certificate.Subject + " (" + certificate.Thumbprint + "): " + errors);
            return PromptAnswer ?? System.Windows.Forms.DialogResult.No;
        }

        /// <summary>
        /// The app's windows are made: without a window they never are.
        /// </summary>
        public static bool Initialized { get; set; }

        public static Theme Theme { get; set; } = Theme.Light;

        /// <summary>
        /// Shows a progress message until HideWaitProgress; without a window the message is written out.
        /// </summary>
        public static void ShowWaitProgress(string message)
        {
            ShowMessage("Progress", message);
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

    

        /// <summary>
        /// The template that the template selector picks without a window (its first one unless a run sets one).
        /// </summary>
        public static string SelectedTemplateID { get; set; }

        /// <summary>
        /// Shows the templates to pick one; without a window the default button answers (OK with the template named by
        /// SelectedTemplateID, else the first one listed; none listed: no template, the plain entry).
        /// </summary>
        public static Services.SelectTemplateResult ShowSelectTemplate(ConnectionEngine engine, Business.Connection[] templates, bool allowIntelligentAdd, bool multiSelect, bool allowLocalTemplates, bool isOpenWithParameters)
        {
            var offered = (templates ?? Managers.TemplateManager.SharedTemplates(engine)).Concat(allowLocalTemplates || multiSelect ? Managers.TemplateManager.LocalTemplates : Array.Empty<Business.Connection>()).ToArray();
            var picked = offered.FirstOrDefault(t => SelectedTemplateID == null || t.IDString == SelectedTemplateID);
            var answer = PromptAnswer ?? (picked == null ? DialogResult.None : DialogResult.OK);
            return new Services.SelectTemplateResult { Result = answer, TemplateId = picked?.IDString, TemplateIds = picked == null ? Array.Empty<Guid>() : new[] { picked.ID } };
        }

        /// <summary>
        /// Shows the host templates to pick some; without a window the default button (OK) answers with the first one.
        /// </summary>
        public static (DialogResult, Business.Connection[]) ShowSelectHostTemplate(ConnectionEngine engine, Business.Connection[] templates, bool allowEmpty, bool multiSelect)
        {
            var answer = PromptAnswer ?? (templates.Length == 0 ? DialogResult.None : DialogResult.OK);
            return (answer, templates.Take(1).ToArray());
        }

        /// <summary>
        /// Shows the entry's editor; without a window the default button (OK) answers: the entry as it is, edited.
        /// Cancelled, there is no result.
        /// </summary>
        public static object ShowConnectionEditor(ConnectionEngine engine, Services.ConnectionEditorParameters parameters)
        {
            return (PromptAnswer ?? DialogResult.OK) is DialogResult.OK or DialogResult.Yes ? new Services.ConnectionEditorResult { Edited = true } : null;
        }

        /// <summary>
        /// Asks for the kind of credential; without a window the default one (the user name and password) answers.
        /// </summary>
        public static Business.ICredentialTypeResult SelectCredentialType(ConnectionEngine engine)
        {
            return new Services.CredentialTypeResult { Canceled = PromptAnswer == DialogResult.Cancel, CredentialType = Business.CredentialResolverConnectionType.Default };
        }

        /// <summary>
        /// Asks the user to trust a server's unknown fingerprint; without a window the answer set for the prompts, else No.
        /// </summary>
        public static DialogResult ShowFingerprintRegistration(ConnectionEngine engine, string host, string fingerprint)
        {
            ShowMessage("Fingerprint", host + ": " + fingerprint);
            return PromptAnswer ?? DialogResult.No;
        }

        /// <summary>
        /// Asks the user a terminal server's prompt; without a window nobody answers (null).
        /// </summary>
        public static string ShowTerminalPrompt(ConnectionEngine engine, string instruction, string prompt)
        {
            ShowMessage("Terminal", prompt);
            return null;
        }
    }
}
