/*
 * Starts the ZOC terminal app for a session by finding its installation folder, checking the
 * executable inside it, and parsing the session's XML parameters into a configuration. It turns
 * that configuration into a command line whose content depends on the mode, then hands the
 * executable path and arguments to the base class's Start. It shows a warning and returns null
 * when the app can't be found, and returns null when the launch throws.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
    public class ZocTerminalAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        /// <summary>
        /// Relative to the installation folder, following the macOS app bundle layout of
        /// Contents/MacOS.
        /// </summary>
        private const string APPLICATION_EXECUTABLE = @"Contents/MacOS/zoc9";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            var installationFolder = InstallationPathService.GetFullPathForApplication("zoc9");

            // A folder that is missing, blank or whitespace-only, or one whose path contains
            // ".Trash", counts as not installed.
            if (string.IsNullOrEmpty(installationFolder) ||
                installationFolder.Trim().Length == 0 ||
                installationFolder.Contains(".Trash"))
            {
                UIService.ShowWarningMessage(AddOnResources.MsgUnableToFindZOCExecutable);
                return null;
            }

            var executablePath = Path.Combine(installationFolder, APPLICATION_EXECUTABLE);

            // The folder can exist while the binary is absent, so this is checked as well before
            // any launch.
            if (!File.Exists(executablePath))
            {
                UIService.ShowWarningMessage(AddOnResources.MsgUnableToFindZOCExecutable);
                return null;
            }

            var configuration = ZocTerminalConfiguration.FromXml(parameters);
            var processBuilder = new ProcessArgumentBuilder("/");
            
            // Add command based on mode
            switch (configuration.Mode)
            {
                // Only Serial, SSH and Telnet add a connection value; any other mode adds none, so
                // only the optional flags follow.
                case ZocTerminalMode.Serial:
                    processBuilder.AddValue($"/CALL:{configuration.HostName}");
                    break;
                case ZocTerminalMode.SSH:
                    // With UserName "bob", Password "pw" and HostName "h" this gives
                    // /SSH:"bob:pw@h", with only the user it gives /SSH:"bob@h", and with neither
                    // it gives /SSH:h. A password without a user takes the last form.
                    if (!string.IsNullOrEmpty(configuration.UserName) && !string.IsNullOrEmpty(configuration.Password))
                    {
                        processBuilder.AddValue($"/SSH:\"{configuration.UserName}:{configuration.Password}@{configuration.HostName}\"");
                    }
                    else if (!string.IsNullOrEmpty(configuration.UserName))
                    {
                        processBuilder.AddValue($"/SSH:\"{configuration.UserName}@{configuration.HostName}\"");
                    }
                    else
                    {
                        processBuilder.AddValue($"/SSH:{configuration.HostName}");
                    }

                    if (!string.IsNullOrEmpty(configuration.SSHKeyFilePath))
                    {
                        processBuilder.AddValue($"/SSHKEY:{ProcessArgumentBuilder.PreparePathValue(configuration.SSHKeyFilePath)}");
                    }
                    break;
                case ZocTerminalMode.Telnet:
                    processBuilder.AddValue($"/TELNET:{configuration.HostName}");
                    break;
            }
            
            // Add tabbed option
            if (configuration.Tabbed)
            {
                processBuilder.AddValue("/TABBED");
            }
            
            // Append other parameters if specified
            if (!string.IsNullOrEmpty(configuration.OtherParameters))
            {
                // The extra text is added as one value, unchanged, after the connection and tabbed
                // values.
                processBuilder.AddValue(configuration.OtherParameters);
            }

            try
            {
                // Any exception thrown while starting is caught and turned into a null result, the
                // same result as a missing executable.
                return Start(executablePath, processBuilder.ToString());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// This connector provides no editor and always returns null.
        /// </summary>
        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }
    }
}
