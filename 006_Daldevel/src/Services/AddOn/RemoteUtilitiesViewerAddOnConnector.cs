/*
 * Starts the Remote Utilities Viewer app bundle with command-line arguments built from the
 * session's XML parameters. It first looks up the install folder and treats an empty or blank
 * path, or one inside a .Trash folder, as not installed. It then checks that the binary exists
 * inside the bundle. Both failures show the same warning and return null. Arguments are added in a
 * fixed order: name, optional password, optional create block with host and port, then one mode
 * switch. Start is wrapped so any exception also gives null, with no message. No editor control is
 * provided.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
    public class RemoteUtilitiesViewerAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        /// <summary>
        /// Path of the binary inside the bundle, joined to the install folder at the Path.Combine
        /// call below.
        /// </summary>
        private const string APPLICATION_EXECUTABLE = @"Contents/MacOS/Remote Utilities Viewer";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            var installationFolder = InstallationPathService.GetFullPathForApplication("Remote Utilities Viewer");

            // Each of the three tests means not installed. For example, a bundle found under a
            // user's .Trash folder is refused even though it exists on disk.
            if (string.IsNullOrEmpty(installationFolder) ||
                installationFolder.Trim().Length == 0 ||
                installationFolder.Contains(".Trash"))
            {
                UIService.ShowWarningMessage(AddOnResources.UnableToFindRemoteUtilitiesViewerExecutable);
                return null;
            }

            var executablePath = Path.Combine(installationFolder, APPLICATION_EXECUTABLE);

            // The folder can exist while the binary is missing, so this is checked separately,
            // with the same warning text.
            if (!File.Exists(executablePath))
            {
                UIService.ShowWarningMessage(AddOnResources.UnableToFindRemoteUtilitiesViewerExecutable);
                return null;
            }

            var configuration = RemoteUtilitiesViewerConfiguration.FromXml(parameters);
            // The builder is given "/". The shutdown modes below write their own slashes through
            // AddValue, not AddSwitch.
            var processBuilder = new ProcessArgumentBuilder("/");
            // The name value is always added, even when ConnectionName is empty, and it always
            // goes through QuoteString.
            processBuilder.AddValue($"name:{ProcessArgumentBuilder.QuoteString(configuration.ConnectionName)}");

            if (!string.IsNullOrEmpty(configuration.Password))
            {
                processBuilder.AddValue($"password:{ProcessArgumentBuilder.QuoteString(configuration.Password)}");
            }

            // CREATE is added only when IsCreate is set and a host is present. Because the port
            // sits inside this branch, a port given without create is dropped.
            if (configuration.IsCreate && !string.IsNullOrEmpty(configuration.ConnectionHost))
            {
                processBuilder.AddSwitch("CREATE");
                processBuilder.AddValue($"host:{ProcessArgumentBuilder.QuoteString(configuration.ConnectionHost)}");

                if (!string.IsNullOrEmpty(configuration.ConnectionPort))
                {
                    processBuilder.AddValue($"port:{ProcessArgumentBuilder.QuoteString(configuration.ConnectionPort)}");
                }
            }

			// Each listed mode adds exactly one argument. A mode value that matches no case adds
			// none, and the viewer is started without a mode.
			switch (configuration.ConnectionMode)
			{
				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.FullControl:
					processBuilder.AddSwitch("FULLCONTROL");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.ViewOnly:
					processBuilder.AddSwitch("VIEWONLY");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.FileTransfer:
					processBuilder.AddSwitch("FTP");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.TaskManager:
					processBuilder.AddSwitch("TASKMANAGER");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.Telnet:
					processBuilder.AddSwitch("TELNET");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.WebCamera:
					processBuilder.AddSwitch("WEBCAMERA");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.DeviceManager:
					processBuilder.AddSwitch("DEVICEMANAGER");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.Rdp:
					processBuilder.AddSwitch("RDP");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.Chat:
					processBuilder.AddSwitch("CHAT");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.RegistryEditor:
					processBuilder.AddSwitch("REGISTRY");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.ScreenRecord:
					processBuilder.AddSwitch("SCREENRECORD");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.ExecuteCommandLine:
					processBuilder.AddSwitch("REMOTEEXECUTE");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.Restart:
					// The shutdown family passes two tokens as one raw value. Restart, for
					// example, adds the literal "/SHUTDOWN /RESTART" rather than a single switch.
					processBuilder.AddValue("/SHUTDOWN /RESTART");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.PowerOff:
					processBuilder.AddValue("/SHUTDOWN /POWEROFF");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.SwitchOff:
					processBuilder.AddValue("/SHUTDOWN /SWITCHOFF");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.Lock:
					processBuilder.AddValue("/SHUTDOWN /LOCK");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.SendMessage:
					processBuilder.AddSwitch("SEND_MESSAGE");
					break;

				case RemoteUtilitiesViewerConfiguration.ConnectionModeType.AudioVideoChat:
					processBuilder.AddSwitch("AVCHAT");
					break;
			}

            try
            {
                // Any exception from Start gives null, the same result as a missing install, but
                // no warning is shown here.
                return Start(executablePath, processBuilder.ToString());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// No settings editor exists for this connector, so null is returned.
        /// </summary>
        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }
    }
}
