/*
 * Drives a macOS VPN client through AppleScript and its preference file, using OpenVPN settings
 * stored as XML in the connection's parameters string. Every accessor parses that XML again with
 * OpenVPNConfiguration.FromXml. The setters return re-serialized XML instead of storing it, so the
 * caller must keep the returned string. Open runs a fixed sequence: it exports the settings as a
 * .tblk bundle, copies the bundle to the per-user folder under /Library, quits the client, edits
 * its preferences, records the SecurityAgent window count, asks the client to connect and finally
 * runs one long script that types credentials into whichever prompt appears. Stored passwords go
 * through AddOnService.Encrypt and Decrypt with ADDON_ID as the second argument on both sides.
 */
using System.Text;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Managers.AddOn;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Resources;
using Daldevel.Utils;
using Foundation;
using RemoteDesktopManager.AddOn;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class OpenVPNAddOn : BaseVPNAddOnOptional
    {
        /// <summary>
        /// Returned as AddOnID and passed to AddOnService.Encrypt and Decrypt for every stored
        /// secret in this class.
        /// </summary>
        public const string ADDON_ID = "{B08CDFE8-EDE0-11DE-A218-D84256D89593}";

        private const string APPLICATION_EXECUTABLE = "Contents/MacOS/Tunnelblick";
        private const string APPLICATION_NAME = "Tunnelblick";
        private const string DEFAULT_PATH = "Tunnelblick.app";

        /// <summary>
        /// Per-user folder that receives each exported bundle. %HOME% is expanded once, when the
        /// instance is created; if HOME is unset, ExpandEnvironmentVariables leaves the text %HOME%
        /// in the path.
        /// </summary>
        private readonly string configurationsDirectoryPath = Environment.ExpandEnvironmentVariables(@"%HOME%/Library/Application Support/Tunnelblick/Configurations");
        /// <summary>
        /// The client's preferences plist, which SkipWarningAboutDownroot reads and rewrites.
        /// </summary>
        private readonly string preferencesPath = Environment.ExpandEnvironmentVariables(@"%HOME%/Library/Preferences/net.tunnelblick.tunnelblick.plist");


        public override string AddOnDescription
        {
            get { return "OpenVPN AddOn"; }
        }

        public override Guid AddOnID
        {
            // A new Guid is parsed from the braced ADDON_ID string on every call.
            get { return new Guid(ADDON_ID); }
        }

        public override string AddOnVersion
        {
            // Reports the version of the assembly that holds this class, so the value changes with
            // each build of that assembly.
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public override string Name
        {
            get { return "OpenVPN"; }
        }

        public override bool SupportCredentials
        {
            get { return true; }
        }

        public override string SvgName
        {
            get { return "OpenVPN"; }
        }

        /// <summary>
        /// No action is needed to close, and the method always reports success; it does not
        /// disconnect the tunnel that Open started.
        /// </summary>
        public override bool Close(VPNAddOnCloseParameters closeParameters)
        {
            return true;
        }

        public bool GetHideConnectStatus(string parameter)
        {
            // Nothing is cached, so each getter here costs one full parse of the XML.
            OpenVPNConfiguration configuration = OpenVPNConfiguration.FromXml(parameter);

            return configuration.HideConnectStatus;
        }

        public override string GetHost(string parameters, Connection connection)
        {
            OpenVPNConfiguration configuration = OpenVPNConfiguration.FromXml(parameters);

            // The host shown for this VPN is the configuration's Name, which is also the value
            // Open uses to build the bundle and configuration names.
            return configuration.Name;
        }

        public override string GetPassword(string parameters, Connection connection)
        {
            OpenVPNConfiguration configuration = OpenVPNConfiguration.FromXml(parameters);

            // Null, not an empty string, means no saved credentials. When credentials are stored,
            // the encrypted value is decrypted with ADDON_ID.
            if (!configuration.AuthStoreCredentials)
                return null;

            return AddOnService.Decrypt(configuration.AuthPasswordEncrypted, ADDON_ID);
        }

        public override string GetUserName(string parameters, Connection connection)
        {
            OpenVPNConfiguration configuration = OpenVPNConfiguration.FromXml(parameters);

            // This follows the same rule as GetPassword: the result is null whenever
            // AuthStoreCredentials is false, even if AuthUserName has a value.
            if (!configuration.AuthStoreCredentials)
                return null;

            return configuration.AuthUserName;
        }

        /// <summary>
        /// Open returns null on every path, whether it stops early or runs the whole sequence, so
        /// the outcome is not reported through the return value. Each step is a blocking call on
        /// the calling thread.
        /// </summary>
        public override VPNOpenResult Open(ConnectionEngine engine, string parameters, string oneTimePassword, Connection connection)
        {
            string path = InstallationPathService.GetFullPathForApplication(APPLICATION_NAME);

            // A path that is missing, blank or inside the Trash counts as not installed. The user
            // sees an error and nothing is written to disk.
            if (string.IsNullOrEmpty(path) || path.Trim().Length == 0 || path.Contains(".Trash"))
            {
                UIService.ShowErrorMessage(string.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, APPLICATION_NAME), false, false);
                return null;
            }

            // UI scripting through System Events needs assistive access. When the check fails,
            // Open returns before exporting anything.
            if (!ApplicationManager.CheckAssistiveAccessEnabled())
                return null;

            OpenVPNConfiguration configuration = OpenVPNConfiguration.FromXml(parameters);

            // For example, a configuration named Office gives a configuration name with Office
            // between a fixed prefix and a " Test" suffix, and a bundle folder with that name plus
            // .tblk. This same name is later used as the prefix of the preference keys and as the
            // name in the connect command, so all three uses must match.
            string configurationName = $"Remote Desktop Manager - {configuration.Name} Test";
            string filename = $"{configurationName}.tblk";
            // The destination is the Contents/Resources folder inside the bundle, which
            // OpenVPNHelper.Export fills from the configuration.
            string destination = Path.Combine(this.configurationsDirectoryPath, filename, "Contents/Resources");

            OpenVPNHelper.Export(configuration, destination, false);
            
            // Copies the whole bundle into a per-user folder under /Library/Application Support,
            // in a subfolder named after Environment.UserName.
            Foundation.NSFileManager.DefaultManager.Copy(Path.Combine(configurationsDirectoryPath, filename),
                Path.Combine("/Library/Application Support/Tunnelblick/Users", Environment.UserName, filename), out var error2);

            // Quitting first means the client is not running while its preferences file is
            // rewritten. The connect command sent later relaunches it with the new settings.
            this.QuitTunnelblick();

            // Sets both per-configuration flags in the plist to true before the client starts
            // again.
            this.SkipWarningAboutDownroot(configurationName, true);

            // The baseline is taken before connecting, so the later script can tell a newly opened
            // authorization window from ones already on screen: only a count above this baseline
            // counts as new. If the count cannot be read, the baseline is 0.
            int securityAgentWindowsCount = this.GetSecurityAgentWindowsCount();

            this.ConnectTunnelblick(configurationName);

            // The user name and both decrypted secrets are embedded as text in the generated
            // script.
            this.HandleConnectionSteps(string.Empty, configuration.AuthUserName, AddOnService.Decrypt(configuration.AuthPasswordEncrypted, ADDON_ID),
                AddOnService.Decrypt(configuration.KeyPasswordEncrypted, ADDON_ID), securityAgentWindowsCount);

            return null;
        }

        public override string SetPassword(string parameters, string password, Connection connection)
        {
            OpenVPNConfiguration configuration = OpenVPNConfiguration.FromXml(parameters);

            // Only the encrypted password changes. AuthStoreCredentials keeps its value, so
            // GetPassword can still return null afterwards.
            configuration.AuthPasswordEncrypted = AddOnService.Encrypt(password, ADDON_ID);

            return configuration.ToXml();
        }

        public override string SetUserName(string parameters, string userName, Connection connection)
        {
            OpenVPNConfiguration configuration = OpenVPNConfiguration.FromXml(parameters);

            configuration.AuthUserName = userName;

            // Like SetPassword, this returns new XML for the caller to save and leaves
            // AuthStoreCredentials as it was.
            return configuration.ToXml();
        }

        #region  Private methods

        /// <summary>
        /// System Events checks for the process first, so the client is not launched just to be
        /// quit. The one-second delay gives it time to exit before the preferences are written. Any
        /// script error is discarded.
        /// </summary>
        private void QuitTunnelblick()
        {
            StringBuilder scriptBuilder = new StringBuilder();
            scriptBuilder.AppendLine("tell application \"System Events\"");
            scriptBuilder.AppendLine("\tif process \"Tunnelblick\" exists then");
            scriptBuilder.AppendLine("\t\ttell application \"Tunnelblick\" to quit");
            scriptBuilder.AppendLine("\t\tdelay 1");
            scriptBuilder.AppendLine("\tend if");
            scriptBuilder.AppendLine("end tell");

            new NSAppleScript(scriptBuilder.ToString()).ExecuteAndReturnError(out _);
        }

        /// <summary>
        /// Sending connect to an application that is not running launches it. The script result and
        /// any error are discarded.
        /// </summary>
        private void ConnectTunnelblick(string configurationName)
        {
            string command =
                $"tell application \"{APPLICATION_NAME}\" to connect \"{configurationName.Escape()}\"";

            new NSAppleScript(command).ExecuteAndReturnError(out _);
        }

        /// <summary>
        /// Builds and runs one AppleScript that polls once per second, for up to maxDelay passes,
        /// for either a new SecurityAgent window or a client window titled as a login or passphrase
        /// prompt. If a new SecurityAgent window appears, the script fills a field with
        /// adminPassword, clicks OK, and then waits again for a client prompt. A login prompt
        /// receives username and password, and the script then waits again for a passphrase prompt,
        /// which receives passphrase. Each wait that times out ends the script with return, so
        /// later prompts are left untouched.
        /// </summary>
        private void HandleConnectionSteps(string adminPassword, string username, string password, string passphrase, int securityAgentWindowsCount)
        {
            StringBuilder scriptBuilder = new StringBuilder();

            // Both properties start at the baseline taken before connecting. The loop compares the
            // live count with the initial one.
            scriptBuilder.AppendLine($"property initialSecurityAgentWindowsCount : {securityAgentWindowsCount}");
            scriptBuilder.AppendLine($"property securityAgentWindowsCount : {securityAgentWindowsCount}");
            scriptBuilder.AppendLine("property tunnelblickLoginWindow : null");
            scriptBuilder.AppendLine("property tunnelblickPassphraseWindow : null");
            // maxDelay counts one-second passes. Every wait in the script uses it, so changing it
            // changes all of them.
            scriptBuilder.AppendLine("property maxDelay : 5");
            // Window titles are compared with exact equality, so any other title text makes the
            // waits time out.
            scriptBuilder.AppendLine("property loginWindowName : \"Tunnelblick: Login Required\"");
            scriptBuilder.AppendLine("property passphraseWindowName : \"Tunnelblick: Passphrase Required\"");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("tell application \"System Events\"");
            scriptBuilder.AppendLine("\tset theDelay to 0");
            scriptBuilder.AppendLine();
            // Counting SecurityAgent windows fails when that process is absent. The try keeps the
            // previous count instead of aborting the whole script.
            scriptBuilder.AppendLine("\ttry");
            scriptBuilder.AppendLine("\t\tset securityAgentWindowsCount to count of windows of process \"SecurityAgent\"");
            scriptBuilder.AppendLine("\tend try");
            scriptBuilder.AppendLine();
            // Example: with a baseline of 1, suppose a second SecurityAgent window opens during
            // pass 3. The count becomes 2, which is greater than 1, so the loop ends with theDelay
            // at 3, below maxDelay, and the script goes on.
            scriptBuilder.AppendLine("\trepeat until (securityAgentWindowsCount > initialSecurityAgentWindowsCount) or (tunnelblickLoginWindow is not null) or (tunnelblickPassphraseWindow is not null) or (theDelay ≥ maxDelay)");
            scriptBuilder.AppendLine("\t\tdelay 1");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\ttry");
            scriptBuilder.AppendLine("\t\t\tset securityAgentWindowsCount to count of windows of process \"SecurityAgent\"");
            scriptBuilder.AppendLine("\t\tend try");
            scriptBuilder.AppendLine();
            // The exit repeat leaves only this window scan. The outer loop sees the found window
            // on its next condition check.
            scriptBuilder.AppendLine("\t\trepeat with tunnelblickWindow in windows of process \"Tunnelblick\"");
            scriptBuilder.AppendLine("\t\t\tif name of tunnelblickWindow is equal to loginWindowName then");
            scriptBuilder.AppendLine("\t\t\t\tset tunnelblickLoginWindow to tunnelblickWindow");
            scriptBuilder.AppendLine("\t\t\t\texit repeat");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\tif name of tunnelblickWindow is equal to passphraseWindowName then");
            scriptBuilder.AppendLine("\t\t\t\tset tunnelblickPassphraseWindow to tunnelblickWindow");
            scriptBuilder.AppendLine("\t\t\t\texit repeat");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine("\t\tend repeat");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\tset theDelay to theDelay + 1");
            scriptBuilder.AppendLine("\tend repeat");
            scriptBuilder.AppendLine();
            // A timeout here means no prompt was detected, so the script ends without typing
            // anything.
            scriptBuilder.AppendLine("\tif (theDelay ≥ maxDelay) then");
            scriptBuilder.AppendLine("\t\treturn");
            scriptBuilder.AppendLine("\tend if");
            scriptBuilder.AppendLine();
            // A new SecurityAgent window is answered first, then the script looks for a client
            // prompt. The window is selected by index, equal to the new count.
            scriptBuilder.AppendLine("\tif (securityAgentWindowsCount > initialSecurityAgentWindowsCount) then");
            scriptBuilder.AppendLine("\t\ttell process \"SecurityAgent\"");
            scriptBuilder.AppendLine("\t\t\tset securityAgentWindow to window securityAgentWindowsCount");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\tif exists (text field 2 of securityAgentWindow) then");
            scriptBuilder.AppendLine($"\t\t\t\tset value of text field 2 of window 1 to \"{adminPassword.Escape()}\"");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("delay 1");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\tif exists (button \"OK\" of securityAgentWindow) then");
            scriptBuilder.AppendLine("\t\t\t\tclick button \"OK\" of securityAgentWindow");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine("\t\tend tell");
            scriptBuilder.AppendLine();
            // theDelay is reset so the wait for a client prompt gets its own maxDelay passes.
            scriptBuilder.AppendLine("\t\tset theDelay to 0");
            scriptBuilder.AppendLine("\t\trepeat until (tunnelblickLoginWindow is not null) or (tunnelblickPassphraseWindow is not null) or (theDelay ≥ maxDelay)");
            scriptBuilder.AppendLine("\t\t\tdelay 1");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\ttell process \"Tunnelblick\"");
            scriptBuilder.AppendLine("\t\t\t\trepeat with tunnelblickWindow in windows");
            scriptBuilder.AppendLine("\t\t\t\t\tif name of tunnelblickWindow is equal to loginWindowName then");
            scriptBuilder.AppendLine("\t\t\t\t\t\tset tunnelblickLoginWindow to tunnelblickWindow");
            scriptBuilder.AppendLine("\t\t\t\t\t\texit repeat");
            scriptBuilder.AppendLine("\t\t\t\t\tend if");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\t\t\tif name of tunnelblickWindow is equal to passphraseWindowName then");
            scriptBuilder.AppendLine("\t\t\t\t\t\tset tunnelblickPassphraseWindow to tunnelblickWindow");
            scriptBuilder.AppendLine("\t\t\t\t\t\texit repeat");
            scriptBuilder.AppendLine("\t\t\t\t\tend if");
            scriptBuilder.AppendLine("\t\t\t\tend repeat");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\t\tset theDelay to theDelay + 1");
            scriptBuilder.AppendLine("\t\t\tend tell");
            scriptBuilder.AppendLine("\t\tend repeat");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\tif (theDelay ≥ maxDelay) then");
            scriptBuilder.AppendLine("\t\t\treturn");
            scriptBuilder.AppendLine("\t\tend if");
            scriptBuilder.AppendLine("\tend if");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\ttell process \"Tunnelblick\"");
            // After OK is clicked on the login prompt, the script still looks for a passphrase
            // prompt for up to maxDelay passes. If none appears, the script ends.
            scriptBuilder.AppendLine("\t\tif tunnelblickLoginWindow is not null then");
            scriptBuilder.AppendLine("\t\t\tif exists (text field 1 of tunnelblickLoginWindow) then");
            scriptBuilder.AppendLine($"\t\t\t\tset value of text field 1 of tunnelblickLoginWindow to \"{username.Escape()}\"");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\tif exists (text field 2 of tunnelblickLoginWindow) then");
            scriptBuilder.AppendLine($"\t\t\t\tset value of text field 2 of tunnelblickLoginWindow to \"{password.Escape()}\"");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("delay 1");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\tif exists (button \"OK\" of tunnelblickLoginWindow) then");
            scriptBuilder.AppendLine("\t\t\t\tclick button \"OK\" of tunnelblickLoginWindow");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine("\t\t\tset theDelay to 0");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\trepeat until (tunnelblickPassphraseWindow is not null) or (theDelay ≥ maxDelay)");
            scriptBuilder.AppendLine("\t\t\t\tdelay 1");
            scriptBuilder.AppendLine("\t\t\t\trepeat with tunnelblickWindow in windows");
            scriptBuilder.AppendLine("\t\t\t\t\tif name of tunnelblickWindow is equal to passphraseWindowName then");
            scriptBuilder.AppendLine("\t\t\t\t\t\tset tunnelblickPassphraseWindow to tunnelblickWindow");
            scriptBuilder.AppendLine("\t\t\t\t\t\texit repeat");
            scriptBuilder.AppendLine("\t\t\t\t\tend if");
            scriptBuilder.AppendLine("\t\t\t\tend repeat");
            scriptBuilder.AppendLine("\t\t\t\tset theDelay to theDelay + 1");
            scriptBuilder.AppendLine("\t\t\tend repeat");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\tif (theDelay ≥ maxDelay) then");
            scriptBuilder.AppendLine("\t\t\t\treturn");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine("\t\tend if");
            scriptBuilder.AppendLine();
            // This block is reached either when the first wait found the passphrase prompt
            // directly or when the login step found one afterwards.
            scriptBuilder.AppendLine("\t\tif tunnelblickPassphraseWindow is not null then");
            scriptBuilder.AppendLine("\t\t\tif exists (text field 1 of tunnelblickPassphraseWindow) then");
            scriptBuilder.AppendLine($"\t\t\t\tset value of text field 1 of tunnelblickPassphraseWindow to \"{passphrase.Escape()}\"");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("delay 1");
            scriptBuilder.AppendLine();
            scriptBuilder.AppendLine("\t\t\tif exists (button \"OK\" of tunnelblickPassphraseWindow) then");
            scriptBuilder.AppendLine("\t\t\t\tclick button \"OK\" of tunnelblickPassphraseWindow");
            scriptBuilder.AppendLine("\t\t\tend if");
            scriptBuilder.AppendLine("\t\tend if");
            scriptBuilder.AppendLine("\tend tell");
            scriptBuilder.AppendLine("end tell");

            // NSAppleScript runs synchronously. With every wait and fixed delay, this call can
            // block for roughly 18 seconds. Errors are discarded.
            new NSAppleScript(scriptBuilder.ToString()).ExecuteAndReturnError(out _);
        }

        /// <summary>
        /// Returns the number of SecurityAgent windows. The result is 0 when the process is absent,
        /// the count cannot be read or the script reports an error.
        /// </summary>
        private int GetSecurityAgentWindowsCount()
        {
            StringBuilder scriptBuilder = new StringBuilder();
            scriptBuilder.AppendLine("tell application \"System Events\"");
            scriptBuilder.AppendLine("\tif process \"SecurityAgent\" exists then");
            scriptBuilder.AppendLine("\t\ttry");
            scriptBuilder.AppendLine("\t\t\treturn count of windows of process \"SecurityAgent\"");
            scriptBuilder.AppendLine("\t\ton error");
            scriptBuilder.AppendLine("\t\t\treturn 0");
            scriptBuilder.AppendLine("\t\tend try");
            scriptBuilder.AppendLine("\telse");
            scriptBuilder.AppendLine("\t\treturn 0");
            scriptBuilder.AppendLine("\tend if");
            scriptBuilder.AppendLine("end tell");

            NSAppleEventDescriptor eventDescriptor = new NSAppleScript(scriptBuilder.ToString()).ExecuteAndReturnError(out NSDictionary error);

            // The count comes back as the integer value of the returned descriptor.
            if (error == null)
                return eventDescriptor.Int32Value;

            return 0;
        }

        /// <summary>
        /// Loads the existing plist so that other preferences are kept. It sets
        /// "&lt;name&gt;-skipWarningAboutDownroot" to true and "&lt;name&gt;-useDownRootPlugin" to
        /// the argument, then writes the whole dictionary back, with atomic set to true. When no
        /// file exists yet, a new plist holding only these two keys is written.
        /// </summary>
        private void SkipWarningAboutDownroot(string configurationName, bool useDownRootPlugin)
        {
            NSString key1 = new NSString($"{configurationName}-skipWarningAboutDownroot");
            NSString key2 = new NSString($"{configurationName}-useDownRootPlugin");

            NSMutableDictionary preferences = null;

            if (File.Exists(preferencesPath))
                preferences = new NSMutableDictionary(preferencesPath);
            else
                preferences = new NSMutableDictionary();

            // The value is updated in place when the key exists and added otherwise, so the
            // resulting value is the same either way.
            if (preferences.ContainsKey(key1))
                preferences.SetValueForKey(NSNumber.FromBoolean(true), key1);
            else
                preferences.Add(key1, NSNumber.FromBoolean(true));

            if (preferences.ContainsKey(key2))
                preferences.SetValueForKey(NSNumber.FromBoolean(useDownRootPlugin), key2);
            else
                preferences.Add(key2, NSNumber.FromBoolean(useDownRootPlugin));

            preferences.WriteToFile(preferencesPath, true);
        }

        /// <summary>
        /// Builds credentials for one kind of prompt and passes them to
        /// OpenVPNHelper.SendCredentials. Password sends the user name and the decrypted account
        /// password. PrivateKeyPassword sends an empty user name and the decrypted key password.
        /// Both use SendCredentialsTimeout. Any other enum value leaves the parameters at their
        /// defaults.
        /// </summary>
        private void SendKeys(OpenVPNConfiguration configuration, OpenVPNCredentialTypes type)
        {
            OpenVPNCredentialsParameters parameters = new OpenVPNCredentialsParameters();

            switch (type)
            {
                case OpenVPNCredentialTypes.Password:
                    parameters.UserName = configuration.AuthUserName;
                    parameters.Password = AddOnService.Decrypt(configuration.AuthPasswordEncrypted, OpenVPNAddOn.ADDON_ID);
                    parameters.Timeout = configuration.SendCredentialsTimeout;
                    parameters.Type = OpenVPNCredentialTypes.Password;
                    break;
                case OpenVPNCredentialTypes.PrivateKeyPassword:
                    parameters.UserName = string.Empty;
                    parameters.Password = AddOnService.Decrypt(configuration.KeyPasswordEncrypted, OpenVPNAddOn.ADDON_ID);
                    parameters.Timeout = configuration.SendCredentialsTimeout;
                    parameters.Type = OpenVPNCredentialTypes.PrivateKeyPassword;
                    break;
            }

            OpenVPNHelper.SendCredentials(configuration, parameters);
        }
        #endregion
    }
}
