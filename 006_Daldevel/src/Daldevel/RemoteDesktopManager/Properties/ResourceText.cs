/*
 * Turns resource keys into English text and exposes the keyed texts through ResourceManager
 * objects. ResourceText.FromKey splits a camel-case key into lower-cased words, keeping acronyms.
 * FromKeyAfterPrefix first drops everything up to the first underscore. KeyResourceManager answers
 * GetString by reading the public static string property of that name on one type.
 * BusinessResources, MsgResources and UIResources each create one such manager over their own
 * properties, including those declared in other partial parts. Texts are recomputed on every read;
 * only the manager instances are created once per class.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;

namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// The English texts of the resource classes, made from their keys ("lblUnknown" reads "Unknown").
    /// </summary>
    internal static class ResourceText
    {
        /// <summary>
        /// Returns the key's words joined by single spaces. An empty key, or one that is exactly
        /// lbl, gives an empty string. A null key throws at the StartsWith call before any work is
        /// done.
        /// </summary>
        public static string FromKey(string key)
        {
            // Only a leading lbl is removed, so "lblHelp" becomes "Help". Keys that start with
            // anything else keep every letter, including prefixes such as Msg.
            if (key.StartsWith("lbl"))
                key = key.Substring(3);

            // Two zero-width boundaries: a lower-case letter or digit followed by a capital, or a
            // capital followed by a capital and then a lower-case letter. No characters are
            // consumed, so joining the pieces without spaces gives back the key.
            // "EmptyWebBrowserURL" splits into Empty, Web, Browser, URL, and "FIPSMustBeEnabled"
            // into FIPS, Must, Be, Enabled. Digits stay on the word before them, and underscores
            // are not boundaries.
            var words = Regex.Split(key, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])");
            // Starting at 1 leaves the first word exactly as written. "Unable" keeps its capital,
            // and a key that begins in lower case keeps a lower-case start.
            for (int i = 1; i < words.Length; i++)
            {
                // A word keeps its case only if it has two or more characters and is unchanged by
                // upper-casing. Digits count as unchanged, so URL or X2 survive.
                // "YouCannotMoveAParentFolderToItsChildFolder" lowers the lone A and reads "You
                // cannot move a parent folder to its child folder". A mixed-case word such as Mac,
                // when not first, becomes "mac".
                if (words[i].Length < 2 || words[i] != words[i].ToUpperInvariant())
                    words[i] = words[i].ToLowerInvariant();
            }

            // Nothing else is added. "TheApplicationLockIsNotConfiguredDoYouWantToConfigureItNow"
            // reads "The application lock is not configured do you want to configure it now", with
            // no comma, question mark or period.
            return string.Join(" ", words);
        }

        /// <summary>
        /// The text of a key named with a prefix ("LogMessage_PasswordViewed" reads "Password viewed").
        /// </summary>
        public static string FromKeyAfterPrefix(string key)
        {
            // With no underscore, IndexOf gives -1, so Substring(0) passes the whole key. Only the
            // first underscore counts; later ones stay in the text attached to their words.
            // "LogMessage_CopiedOneTimePasswordToClipboard" becomes
            // "CopiedOneTimePasswordToClipboard" and reads "Copied one time password to
            // clipboard". The rest still passes through FromKey, so a leading lbl after the
            // underscore would also be dropped.
            return FromKey(key.Substring(key.IndexOf('_') + 1));
        }
    }

    /// <summary>
    /// Looks a key up among the static texts of one resource class; an unknown key has no text.
    /// </summary>
    internal class KeyResourceManager : ResourceManager
    {
        /// <summary>
        /// The type whose public static properties serve as the key table. It is set once in the
        /// constructor.
        /// </summary>
        private readonly System.Type resourceType;

        /// <summary>
        /// resourceType is not checked here. A null type only fails, with a NullReferenceException,
        /// at the first GetString call.
        /// </summary>
        public KeyResourceManager(System.Type resourceType)
        {
            this.resourceType = resourceType;
        }

        /// <summary>
        /// The culture argument is ignored, so every culture gets the same English text.
        /// </summary>
        public override string GetString(string name, CultureInfo culture)
        {
            // The name must match a property exactly, including case and any lbl prefix. Instance
            // and non-public properties are not seen. An unknown name gives null through the ?.
            // operator. A property that is not a string, such as ResourceManager itself, gives
            // null through the as cast. GetValue runs the getter, so a derived text is rebuilt on
            // each lookup. A null name makes GetProperty throw ArgumentNullException.
            return resourceType.GetProperty(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as string;
        }
    }

    /// <summary>
    /// The log and credential-source texts. Prefixed keys are read through FromKeyAfterPrefix, and
    /// keys with placeholders hold literal patterns.
    /// </summary>
    public static class BusinessResources
    {
        /// <summary>
        /// Created once, when the class is first initialised. For example,
        /// GetString("LogMessage_SyncDeletedConnectionX", culture) returns "Deleted the entry {0}".
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new KeyResourceManager(typeof(BusinessResources));

        /// <summary>
        /// This key has no lbl prefix, so every word of the name appears in the text, including a
        /// trailing "label".
        /// </summary>
        public static string SkypeInstallationPathLabel => ResourceText.FromKey(nameof(SkypeInstallationPathLabel));
        /// <summary>
        /// Read by prefix, this key would give "Sync added connection x". The sync entries
        /// therefore hold patterns with {0} where the name has X.
        /// </summary>
        public static string LogMessage_SyncAddedConnectionX => "Added the entry {0}";

        public static string LogMessage_SyncAddedItemIDConnectionX => "Matched the existing entry {0}";

        public static string LogMessage_SyncDeletedConnectionX => "Deleted the entry {0}";

        public static string LogMessage_SyncExpiredConnectionX => "Expired the entry {0}";

        /// <summary>
        /// {0} and {1} follow the order of X and Y in the name.
        /// </summary>
        public static string LogMessage_SyncMovedConnectionXToY => "Moved the entry {0} to {1}";

        public static string LogMessage_SyncUpdatedConnectionX => "Updated the entry {0}";

        /// <summary>
        /// Any prefix before the first underscore is dropped, however long.
        /// "ConnectionStringViewed" splits into Connection, String, Viewed and reads "Connection
        /// string viewed".
        /// </summary>
        public static string ConnectionLogMessage_ConnectionStringViewed => ResourceText.FromKeyAfterPrefix(nameof(ConnectionLogMessage_ConnectionStringViewed));

        public static string ConnectionLogMessage_PasswordViewed => ResourceText.FromKeyAfterPrefix(nameof(ConnectionLogMessage_PasswordViewed));

        public static string ConnectionLogMessage_SensitiveDataViewed => ResourceText.FromKeyAfterPrefix(nameof(ConnectionLogMessage_SensitiveDataViewed));

        public static string ConnectionLogMessage_TypingMacroExecuted => ResourceText.FromKeyAfterPrefix(nameof(ConnectionLogMessage_TypingMacroExecuted));

        public static string LogMessage_CopiedDomainToClipboard => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_CopiedDomainToClipboard));

        /// <summary>
        /// "OneTime" becomes two separate lower-case words, with no hyphen: "one time".
        /// </summary>
        public static string LogMessage_CopiedOneTimePasswordToClipboard => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_CopiedOneTimePasswordToClipboard));

        public static string LogMessage_CopiedPasswordToClipboard => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_CopiedPasswordToClipboard));

        public static string LogMessage_CopiedSerialToClipboard => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_CopiedSerialToClipboard));

        public static string LogMessage_CopiedUsernameToClipboard => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_CopiedUsernameToClipboard));

        /// <summary>
        /// PowerShell splits at the l-to-S boundary, so this reads "Domain was read in power
        /// shell".
        /// </summary>
        public static string LogMessage_DomainWasReadInPowerShell => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_DomainWasReadInPowerShell));

        public static string LogMessage_PasswordWasReadInPowerShell => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_PasswordWasReadInPowerShell));

        public static string LogMessage_SuppliedUsernamePasswordToWebLogin => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_SuppliedUsernamePasswordToWebLogin));

        public static string LogMessage_UsedUsernamePasswordForLogin => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_UsedUsernamePasswordForLogin));

        public static string LogMessage_UsernameWasReadInPowerShell => ResourceText.FromKeyAfterPrefix(nameof(LogMessage_UsernameWasReadInPowerShell));

        /// <summary>
        /// One pattern for a copied value of any kind, with the value's name as {0}.
        /// </summary>
        public static string LogMessage_CopiedXToClipboard => "Copied {0} to clipboard";

        /// <summary>
        /// Two placeholders, {0} and {1}; the second is shown in parentheses.
        /// </summary>
        public static string LogMessage_UsedByConnectionXDestinationY => "Used by {0} ({1})";

        /// <summary>
        /// Read by prefix, this key would give "My default". The longer text is written out
        /// instead.
        /// </summary>
        public static string CredentialSourceMode_MyDefault => "My personal credentials";

        public static string CreateMyDefaultPrivateKey_MyDefaultPrivateKey => "My default private key";

        public static string CredentialSourceMode_MyPrivilegedAccount => "My privileged account";
    }

    public static partial class MsgResources
    {
        /// <summary>
        /// Reflects over MsgResources as a whole, so keys from both partial parts resolve. For
        /// example, GetString("ThisIsASealedEntry", culture) returns "This is a sealed entry".
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new KeyResourceManager(typeof(MsgResources));

        public static string FetchingCustomImages => ResourceText.FromKey(nameof(FetchingCustomImages));

        public static string MigrateAllImagesFromCurrentVault => ResourceText.FromKey(nameof(MigrateAllImagesFromCurrentVault));

        public static string MigratingCustomImagesToSystemVaultImages => ResourceText.FromKey(nameof(MigratingCustomImagesToSystemVaultImages));

        public static string MigrationCompleted => ResourceText.FromKey(nameof(MigrationCompleted));

        public static string NoCustomImagesFound => ResourceText.FromKey(nameof(NoCustomImagesFound));

        public static string SelectImagesToMigrate => ResourceText.FromKey(nameof(SelectImagesToMigrate));

        public static string YouAreAboutToMigrateYourCustomImagesToSystemVaultImages => ResourceText.FromKey(nameof(YouAreAboutToMigrateYourCustomImagesToSystemVaultImages));

        public static string AnUnexpectedErrorHasOccuredPleaseCheckTheExecutionLog => ResourceText.FromKey(nameof(AnUnexpectedErrorHasOccuredPleaseCheckTheExecutionLog));

        public static string Deleting => ResourceText.FromKey(nameof(Deleting));

        /// <summary>
        /// A literal pattern ending in three dots, unlike the derived progress texts, which end
        /// with no punctuation.
        /// </summary>
        public static string FetchingX => "Fetching {0}...";

        public static string LoadingAccountList => ResourceText.FromKey(nameof(LoadingAccountList));

        public static string Moving => ResourceText.FromKey(nameof(Moving));

        public static string Saving => ResourceText.FromKey(nameof(Saving));

        public static string ThisEntryIsExpired => ResourceText.FromKey(nameof(ThisEntryIsExpired));

        public static string UnableToConnectToTheVMwareServerPleaseCheckTheApplicationLogs => "Unable to connect to the VMware server, please check the application logs";

        public static string UnableToRetrieveXCredentials => "Unable to retrieve the {0} credentials";

        public static string ErrorInSave => ResourceText.FromKey(nameof(ErrorInSave));

        /// <summary>
        /// Derived from its name, this key would read "... over x mb ...". The full sentence, with
        /// {0} in place of X, is written out instead.
        /// </summary>
        public static string TheStoredDocumentIsOverXMbAndWillNotBeSyncedAskAdministratorToUpgradeMax => "The stored document is over {0} MB and will not be synced; ask your administrator to raise the maximum.";

        public static string UnableToRetrieveX => "Unable to retrieve {0}.";
        public static string TheApplicationLockIsNotConfiguredDoYouWantToConfigureItNow => ResourceText.FromKey(nameof(TheApplicationLockIsNotConfiguredDoYouWantToConfigureItNow));

        public static string UnableToConnectSonicWallVPN => ResourceText.FromKey(nameof(UnableToConnectSonicWallVPN));

        public static string UnableToDisconnectSonicWallVPN => ResourceText.FromKey(nameof(UnableToDisconnectSonicWallVPN));

        public static string UnableToFindTheKeePassDatabase => ResourceText.FromKey(nameof(UnableToFindTheKeePassDatabase));

        public static string UnableToLoadOptionFile => ResourceText.FromKey(nameof(UnableToLoadOptionFile));

        public static string UnableToLoadTheData => ResourceText.FromKey(nameof(UnableToLoadTheData));

        /// <summary>
        /// Derived word for word: "Unable to open communication session continue", with no
        /// punctuation between the two clauses.
        /// </summary>
        public static string UnableToOpenCommunicationSessionContinue => ResourceText.FromKey(nameof(UnableToOpenCommunicationSessionContinue));

        public static string UnableToOpenVPNContinue => ResourceText.FromKey(nameof(UnableToOpenVPNContinue));

        public static string YourDaldevelPasswordHubVersionIsOutdatedPleaseUseMigratorToUpgrade => ResourceText.FromKey(nameof(YourDaldevelPasswordHubVersionIsOutdatedPleaseUseMigratorToUpgrade));

        public static string XWouldLikeToControlThisComputerUsingAccessibilityFeatures => "{0} would like to control this computer using accessibility features.";

        public static string GrantAccessToXInSystemPreferencesSecurityAndPrivacyPrivacyAccessibility => "Grant access to {0} in System Preferences > Security & Privacy > Privacy > Accessibility.";

        /// <summary>
        /// The pattern ends with two CR LF pairs, leaving a blank line before any text joined after
        /// it.
        /// </summary>
        public static string UnableToExecuteTheMacroCrLfCrLf => "Unable to execute the macro.\r\n\r\n";

        public static string TheLengthOfTheTextYoureAboutToTypeMightCausePerformanceIssuesDoYouWantToContinue => "The length of the text you're about to type might cause performance issues. Do you want to continue?";

        public static string UnableToFindAWindowContainingTheTitleX => "Unable to find a window containing the title {0}.";

        public static string IntelAMTSendingCommand => "Sending the command {0}...";

        public static string EntryContainsCommandLineScriptEventDoYouWantToContinue => "This entry runs a command line or a script event. Do you want to continue?";

        public static string UnableToExecuteMacroXYouDoNotHaveTheRequiredRights => "Unable to execute the macro {0}: you do not have the required rights.";

        public static string WakeOnLANFailedPleaseVerifyYourSettings => "Wake-on-LAN failed, please verify your settings.";

        public static string TryingToReachHostOnPortX => "Trying to reach the host on port {0}...";

        public static string TheHostIsUnreachableOnPortX => "The host is unreachable on port {0}.";

        public static string ExecutingMacroForX => "Executing the macro for {0}";

        public static string ApplicationRequiredDotNetFrameworkX => "The application requires .NET Framework {0}.";

        public static string CannotAuthenticateUsingKerberos => ResourceText.FromKey(nameof(CannotAuthenticateUsingKerberos));

        /// <summary>
        /// The name has no X or Y, yet the text takes two placeholders, {0} and {1}. A format call
        /// must supply both.
        /// </summary>
        public static string ConnectionFailedDueToMismatchOfUsersDuringTheAuthenticationProcess => "The connection failed: the authentication asked for {0} but returned {1}.";

        /// <summary>
        /// FIPS is four capitals, so it stays upper case as an acronym: "FIPS must be enabled".
        /// </summary>
        public static string FIPSMustBeEnabled => ResourceText.FromKey(nameof(FIPSMustBeEnabled));

        public static string IISMustBeInstalledToAccessThisFeature => ResourceText.FromKey(nameof(IISMustBeInstalledToAccessThisFeature));

        public static string NoInternetDetected => ResourceText.FromKey(nameof(NoInternetDetected));

        public static string PleaseInstallPowerShell => ResourceText.FromKey(nameof(PleaseInstallPowerShell));

        public static string PleaseInstallVMwareVSpherePowerCLI => ResourceText.FromKey(nameof(PleaseInstallVMwareVSpherePowerCLI));

        public static string UnableToAccessDatabaseCheckVPN => ResourceText.FromKey(nameof(UnableToAccessDatabaseCheckVPN));

        public static string UnableToCompleteOperationPendingRestart => ResourceText.FromKey(nameof(UnableToCompleteOperationPendingRestart));

        public static string AnUpdateWasFoundBuYourFreeUpgradePeriodIsExpiredDo => "An update was found, but your free upgrade period is expired. Do you want to install it anyway?";

        public static string CouldNotFindTheControls => ResourceText.FromKey(nameof(CouldNotFindTheControls));

        public static string CouldNotLoadTheHTMLDocument => ResourceText.FromKey(nameof(CouldNotLoadTheHTMLDocument));

        /// <summary>
        /// URL keeps its case as an all-capital word, giving "Empty web browser URL".
        /// </summary>
        public static string EmptyWebBrowserURL => ResourceText.FromKey(nameof(EmptyWebBrowserURL));

        public static string UnableToAddBasicAuthenticationToUrlTheUrlIsInvalid => "Unable to add basic authentication to the URL: the URL is invalid.";

        public static string UnableToExecuteTheWebBrowserX => "Unable to execute the web browser {0}";

        public static string UnableToFindThePrivateVaultCredentialXDoYouWantToSelectAnotherCredential => "Unable to find the private vault credential {0}. Do you want to select another credential?";

        public static string UnableToFindTheXApplicationMakeSureItSInstalled => "Unable to find the {0} application, make sure it's installed.";

        /// <summary>
        /// Ends in a space and has no placeholder, so any URL shown must be joined after it.
        /// </summary>
        public static string UnableToOpenTheUrl => "Unable to open the URL ";

        public static string AFolderOfTheSameNameAlreadyExistsAreYouSureYouWantToContinue => ResourceText.FromKey(nameof(AFolderOfTheSameNameAlreadyExistsAreYouSureYouWantToContinue));

        public static string AreYouSureYouWantToDeleteX => "Are you sure you want to delete {0}?";

        /// <summary>
        /// The lone A in "MoveAParent" becomes its own word and is lowered, giving "... move a
        /// parent folder ...".
        /// </summary>
        public static string YouCannotMoveAParentFolderToItsChildFolder => ResourceText.FromKey(nameof(YouCannotMoveAParentFolderToItsChildFolder));

        public static string UnableToFindDBeaverExecutable => ResourceText.FromKey(nameof(UnableToFindDBeaverExecutable));

        public static string UnableToFindTheExecutable => ResourceText.FromKey(nameof(UnableToFindTheExecutable));

        public static string NoGatewaysWereFound => ResourceText.FromKey(nameof(NoGatewaysWereFound));

        public static string UnableToExecuteAction => ResourceText.FromKey(nameof(UnableToExecuteAction));

        public static string CouldNotConnectToTunnelblickConfigurationX => "Could not connect to the Tunnelblick configuration {0}";

        public static string CouldNotDisconnectTunnelblickConfigurationX => "Could not disconnect the Tunnelblick configuration {0}";

        public static string FailedToAutofillTunnelblickSession => ResourceText.FromKey(nameof(FailedToAutofillTunnelblickSession));

        public static string ExternalProfileFileXNoLongerExists => "The external profile file {0} no longer exists.";

        public static string UnableToFindNoMachineExecutable => ResourceText.FromKey(nameof(UnableToFindNoMachineExecutable));

        /// <summary>
        /// Reads "Null parameter".
        /// </summary>
        public static string NullParameter => ResourceText.FromKey(nameof(NullParameter));

        public static string ScriptContainsUnsafeCode => ResourceText.FromKey(nameof(ScriptContainsUnsafeCode));

        public static string NoNewComputerFound => ResourceText.FromKey(nameof(NoNewComputerFound));

        public static string NoNewCredentialsFound => ResourceText.FromKey(nameof(NoNewCredentialsFound));

        public static string Synchronizing => ResourceText.FromKey(nameof(Synchronizing));

        public static string SynchronizerExecutionIsDisabledYouCanEnableItInTheBackgroundServicesSettings => ResourceText.FromKey(nameof(SynchronizerExecutionIsDisabledYouCanEnableItInTheBackgroundServicesSettings));

        public static string SynchronizationCanOnlyBeStartedByAnAdministrator => ResourceText.FromKey(nameof(SynchronizationCanOnlyBeStartedByAnAdministrator));

        public static string ConfirmCloseVPN => ResourceText.FromKey(nameof(ConfirmCloseVPN));

        public static string ActionDisabledByPolicy => ResourceText.FromKey(nameof(ActionDisabledByPolicy));

        /// <summary>
        /// The validation patterns below take the field name as {0}. Where they have them, {1} and
        /// {2} are the character counts, in the order the name lists Y and Z.
        /// </summary>
        public static string TheXIsMandatory => "The {0} is mandatory.";

        public static string TheXMustHaveAtLeastYCharacters => "The {0} must have at least {1} characters.";

        public static string TheXMustHaveNoMoreThanYCharacters => "The {0} must have no more than {1} characters.";

        /// <summary>
        /// Three placeholders: {0} is the field, {1} the lower count and {2} the upper count.
        /// </summary>
        public static string TheXMustHaveBetweenYAndZCharacters => "The {0} must have between {1} and {2} characters.";

        public static string TheXMustHaveYCharacters => "The {0} must have {1} characters.";


        public static string UnableToFindTheSelectedTemplate => ResourceText.FromKey(nameof(UnableToFindTheSelectedTemplate));

        public static string DynamicConnectionsAreNotAllowedOnThisGateway => ResourceText.FromKey(nameof(DynamicConnectionsAreNotAllowedOnThisGateway));

        public static string AllowDaldevelatewayDirectConnectionsInTheSecuritySection => ResourceText.FromKey(nameof(AllowDaldevelatewayDirectConnectionsInTheSecuritySection));

        public static string SaveQuickConnect => ResourceText.FromKey(nameof(SaveQuickConnect));

        public static string UnableToOpenEncryptedFile => ResourceText.FromKey(nameof(UnableToOpenEncryptedFile));

        /// <summary>
        /// Mac is the first word, so it keeps its mixed case: "Mac address could not be detected".
        /// </summary>
        public static string MacAddressCouldNotBeDetected => ResourceText.FromKey(nameof(MacAddressCouldNotBeDetected));
    }

    public static partial class UIResources
    {
        /// <summary>
        /// Keys are full property names. GetString("lblCancel", culture) returns "Cancel", but
        /// GetString("Cancel", culture) returns null, because no property has that name.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new KeyResourceManager(typeof(UIResources));

        /// <summary>
        /// Reads "System vault".
        /// </summary>
        public static string lblSystemVault => ResourceText.FromKey(nameof(lblSystemVault));

        public static string lblAccount => ResourceText.FromKey(nameof(lblAccount));

        public static string lblOpenSystemPreferences => ResourceText.FromKey(nameof(lblOpenSystemPreferences));

        /// <summary>
        /// Reads "Continue and remember".
        /// </summary>
        public static string lblContinueAndRemember => ResourceText.FromKey(nameof(lblContinueAndRemember));

        public static string lblContinue => ResourceText.FromKey(nameof(lblContinue));

        public static string lblAdding => ResourceText.FromKey(nameof(lblAdding));

        public static string lblExpiring => ResourceText.FromKey(nameof(lblExpiring));

        public static string lblRemoteMachines => ResourceText.FromKey(nameof(lblRemoteMachines));

        public static string lblSynchronizer => ResourceText.FromKey(nameof(lblSynchronizer));

        public static string lblUpdating => ResourceText.FromKey(nameof(lblUpdating));
        public static string lblCancel => ResourceText.FromKey(nameof(lblCancel));

        public static string lblConfigureNow => ResourceText.FromKey(nameof(lblConfigureNow));

        public static string lblNo => ResourceText.FromKey(nameof(lblNo));

        public static string lblSecureNotes => ResourceText.FromKey(nameof(lblSecureNotes));

        public static string lblUnknown => ResourceText.FromKey(nameof(lblUnknown));

        public static string lblYes => ResourceText.FromKey(nameof(lblYes));

        public static string lblAutoTyping => ResourceText.FromKey(nameof(lblAutoTyping));

        public static string lblHelp => ResourceText.FromKey(nameof(lblHelp));

        public static string lblMB => "MB";

        /// <summary>
        /// Two placeholders, {0} and {1}, separated by one space.
        /// </summary>
        public static string lblMemoryUsageValue => "Memory usage: {0} {1}";

        public static string lblRunningSinceValue => "Running since: {0}";

        /// <summary>
        /// Reads "Convert web to web browser": the repeated Web is lowered both times.
        /// </summary>
        public static string lblConvertWebToWebBrowser => ResourceText.FromKey(nameof(lblConvertWebToWebBrowser));

        public static string lblCustomAppleScript => ResourceText.FromKey(nameof(lblCustomAppleScript));

        public static string lblSynchronizerExecuted => ResourceText.FromKey(nameof(lblSynchronizerExecuted));

        public static string lblAutomatic => ResourceText.FromKey(nameof(lblAutomatic));

        /// <summary>
        /// Reads "Zip password".
        /// </summary>
        public static string lblZipPassword => ResourceText.FromKey(nameof(lblZipPassword));

        public static string lblDefaultTemplate => ResourceText.FromKey(nameof(lblDefaultTemplate));


        public static string lblCredential => ResourceText.FromKey(nameof(lblCredential));

        public static string lblSaveQuickConnectToVault => ResourceText.FromKey(nameof(lblSaveQuickConnectToVault));

        public static string lblSaveConnectionAndCredentialsSeparately => ResourceText.FromKey(nameof(lblSaveConnectionAndCredentialsSeparately));

        public static string lblJustCloseConnection => ResourceText.FromKey(nameof(lblJustCloseConnection));

        /// <summary>
        /// Mac is not first here and is mixed case, so it is lowered: "Detect mac addresses".
        /// </summary>
        public static string lblDetectMacAddresses => ResourceText.FromKey(nameof(lblDetectMacAddresses));
    }

    /// <summary>
    /// Two fixed names returned exactly as written. The class has no ResourceManager, so no key
    /// lookup reaches them.
    /// </summary>
    public static class StaticResources
    {
        public static string Bitwarden => "Bitwarden";

        public static string RDM => "Remote Desktop Manager";
    }
}
