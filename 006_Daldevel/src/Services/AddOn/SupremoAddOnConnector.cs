/*
 * Starts the Supremo app bundle with a session number and an optional password as plain positional
 * arguments. The install folder and then the binary inside the bundle are checked first. Each
 * check shows a warning and returns null on failure.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
    public class SupremoAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        private const string APPLICATION_EXECUTABLE = @"Contents/MacOS/Supremo";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            var installationFolder = InstallationPathService.GetFullPathForApplication("Supremo");

            if (string.IsNullOrEmpty(installationFolder) ||
                installationFolder.Trim().Length == 0 ||
                installationFolder.Contains(".Trash"))
            {
                // This branch uses the generic formatted message with the app name, while a
                // missing binary below uses a Supremo-specific one.
                UIService.ShowWarningMessage(string.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, "Supremo"));
                return null;
            }

            var executablePath = Path.Combine(installationFolder, APPLICATION_EXECUTABLE);

            if (!File.Exists(executablePath))
            {
                UIService.ShowWarningMessage(AddOnResources.UnableToFindSupremoExecutable);
                return null;
            }

            var configuration = SupremoConfiguration.FromXml(parameters);

            // An empty prefix is given because Supremo takes bare values rather than switches.
            var processBuilder = new ProcessArgumentBuilder(string.Empty);

            // The session number always comes first, and the password, when set, follows it.
            // Neither value is quoted here.
            processBuilder.AddValue(configuration.SessionNumber);

            if (!string.IsNullOrEmpty(configuration.Password))
            {
                processBuilder.AddValue(configuration.Password);
            }

            // Unlike the other connectors shown, Start is not wrapped in try, so an exception
            // thrown while starting reaches the caller.
            return Start(executablePath, processBuilder.ToString());
        }

        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }
    }
}
