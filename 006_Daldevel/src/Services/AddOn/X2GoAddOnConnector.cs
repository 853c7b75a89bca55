/*
 * Starts the X2Go client app bundle with double-dash options taken from the session's XML
 * parameters. The install folder and then the binary inside the bundle are checked first. A
 * failure shows a warning and returns null. Session ID and user are added only when set, followed
 * by an optional close-on-disconnect flag.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
    public class X2GoAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        private const string APPLICATION_EXECUTABLE = @"Contents/MacOS/x2goclient";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            var installationFolder = InstallationPathService.GetFullPathForApplication("x2goclient");

            if (string.IsNullOrEmpty(installationFolder) ||
                installationFolder.Trim().Length == 0 ||
                installationFolder.Contains(".Trash"))
            {
                UIService.ShowWarningMessage(AddOnResources.UnableToFindX2GoExecutable);
                return null;
            }

            var executablePath = Path.Combine(installationFolder, APPLICATION_EXECUTABLE);

            if (!File.Exists(executablePath))
            {
                UIService.ShowWarningMessage(AddOnResources.UnableToFindX2GoExecutable);
                return null;
            }

            var configuration = X2GoConfiguration.FromXml(parameters);
            // The builder is given "--" as the prefix for the options below.
            var processBuilder = new ProcessArgumentBuilder("--");

            if (!string.IsNullOrEmpty(configuration.SessionID))
            {
                // The option name carries its own "=", and the session ID is passed as a separate
                // value.
                processBuilder.AddSwitch("sessionid=", configuration.SessionID);
            }

            if (!string.IsNullOrEmpty(configuration.UserName))
            {
                // The user option follows the same name-with-equals form as the session ID.
                processBuilder.AddSwitch("user=", configuration.UserName);
            }

            if (configuration.CloseOnDisconnect)
            {
                // Added as a bare flag with no value.
                processBuilder.AddSwitch("close-disconnect");
            }

            try
            {
                // Any exception from Start gives null without a warning.
                return Start(executablePath, processBuilder.ToString());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }
    }
}
