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
            return true;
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

        public static void ShowErrorMessage(string message, bool topMost = false, bool showFix = false)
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
        /// Asks a yes-or-no question; without a window the question is written out and answered no.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowYesNoQuestionMessage(string message)
        {
            ShowMessage("Question", message);
            return System.Windows.Forms.DialogResult.No;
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
}
}
