/*
 * Opens and closes connections in the OpenVPN Connect desktop app by launching its executable with
 * command-line switches and reading its JSON state file. Open first looks up the profile's id in
 * conf.json through GetProfileId. If no profile matches, it imports one, either from a file path
 * or from profile text written to a temporary .ovpn file, under a display name. It waits for that
 * launch to exit, looks the id up again, and quits the app. It then launches the app once more to
 * connect by that id. Close launches the executable with --quit.
 */
using System.Diagnostics;
using System.Text;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Newtonsoft.Json.Linq;
using ProcessManager = Daldevel.RemoteDesktopManager.Managers.ProcessManager;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The OpenVPN add-on's other application, OpenVPN Connect: a kind of VPN (an add-on's, VPNApplication.AddOn) of a sub
    /// type of its own, ADDON_ID.
    /// </summary>
    public class OpenVPNConnectAddOnOpener : BaseVPNAddOnOpener, IVPNAddOn
    {
        /// <summary>
        /// Identifier returned as AddOnID, parsed into a new Guid on each access.
        /// </summary>
        public const string ADDON_ID = "{E1111BC2-E075-4CA5-AE5E-97A985F6401A}";

        private const string APPLICATION_EXECUTABLE = "Contents/MacOS/OpenVPN Connect";

        public Guid AddOnID => new Guid(ADDON_ID);

        public string Name => "OpenVPN Connect";

        /// <summary>
        /// Credentials are neither read nor stored through this class.
        /// </summary>
        public bool SupportCredentials => false;

        /// <summary>
        /// conf.json holds a "persist:root" string. That string is JSON with a "status" string,
        /// which is itself JSON holding the profiles. GetProfileId parses all three levels.
        /// </summary>
        private readonly string configurationPath = Environment.ExpandEnvironmentVariables("%HOME%/Library/Application Support/OpenVPN Connect/data/conf.json");

        public override bool Close(VPNAddOnCloseParameters closeParameters)
        {
            string path = InstallationPathService.GetFullPathForApplication("OpenVPN Connect");

            // A missing app path returns false with no message. An existing path without the
            // executable inside shows an error.
            if (string.IsNullOrEmpty(path))
                return false;

            string exePath = System.IO.Path.Combine(path, APPLICATION_EXECUTABLE);

            if (!File.Exists(exePath))
            {
                UIService.ShowErrorMessage(string.Format(MsgResources.UnableToFindTheExecutable), false, false);
                return false;
            }

            // Returns true once --quit has been passed to a new launch of the executable. Whether
            // the app actually quit is not checked.
            ProcessManager.Start(exePath, "--quit", true, false, 0, true);

            return true;
        }

        public override IVPNEditorUserControl CreateEditor(Business.DataSources.IConnectionEngine engine)
        {
            // No editor control is provided for this kind of VPN.
            return null;
        }

        public override VPNOpenResult Open(ConnectionEngine engine, string parameters, string oneTimePassword, Connection connection)
        {
            base.Open(engine, parameters, oneTimePassword, connection);

            var path = InstallationPathService.GetFullPathForApplication("OpenVPN Connect");

            // A path that is missing, blank or inside the Trash counts as not installed.
            if (string.IsNullOrEmpty(path) || path.Trim().Length == 0 || path.Contains(".Trash"))
            {
                UIService.ShowErrorMessage(string.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, "OpenVPN Connect"), false, false);
                return null;
            }

            string exePath = System.IO.Path.Combine(path, APPLICATION_EXECUTABLE);

            if (!File.Exists(exePath))
            {
                UIService.ShowErrorMessage(string.Format(MsgResources.UnableToFindTheExecutable), false, false);
                return null;
            }

            OpenVPNConnectConfiguration configuration = OpenVPNConnectConfiguration.FromXml(parameters);
            var argument = new StringBuilder();

            var processStartInfo = new ProcessStartInfo(exePath)
            {
                WorkingDirectory = path
            };

            // An empty id means the app does not yet know this profile, so it must be imported
            // first.
            string profileName = GetProfileId(configuration);
            string tempProfilePath;
            // A new temporary path is built on every call, though only the List case writes to it.
            tempProfilePath = System.IO.Path.Combine(FileManager.TempDirectory, Guid.NewGuid() + ".ovpn");

            if (string.IsNullOrEmpty(profileName))
            {
                switch (configuration.ProfileType)
                {
                    case OpenVPNConnectProfileType.Path:
                        // A missing profile file makes Open return null without any message.
                        if (!File.Exists(configuration.ProfilePath))
                            return null;

                        argument.Append($" --import-profile=\"{configuration.ProfilePath}\"");
                        break;
                    case OpenVPNConnectProfileType.List:
                        try
                        {
                            File.WriteAllText(tempProfilePath, configuration.ProfileData);
                        }
                        catch (Exception e)
                        {
                            LogManager.LogSilentErrorWithoutErrorHandling(e);
                        }

                        argument.Append($" --import-profile=\"{tempProfilePath}\"");
                        break;
                }

                // The display name is ProfileName if one is set, otherwise the connection's full
                // name. Writing it back into ProfileName makes the second GetProfileId call match
                // by name instead of by path, and it is also the name in the returned result.
                string profileDisplayName = string.IsNullOrEmpty(configuration.ProfileName) ? connection.GetNameFull(engine) : configuration.ProfileName;
                configuration.ProfileName = profileDisplayName;

                argument.Append($" --name=\"{profileDisplayName}\"");

                processStartInfo.Arguments = argument.ToString();
                processStartInfo.UseShellExecute = true;
                try
                {
                    // WaitForExit blocks until the import launch ends. A launch failure is logged,
                    // and Open returns null.
                    Process.Start(processStartInfo)?.WaitForExit();
                }
                catch (Exception e)
                {
                    LogManager.LogSilentErrorWithoutErrorHandling(e);
                    return null;
                }

                // This second lookup matches by the display name just assigned.
                profileName = GetProfileId(configuration);

                if (!String.IsNullOrEmpty(tempProfilePath))
                {
                    try
                    {
                        // The temporary file is deleted whether or not the import worked. A failed
                        // delete is only logged.
                        File.Delete(tempProfilePath);
                    }
                    catch (Exception e2)
                    {
                        LogManager.LogSilentErrorWithoutErrorHandling(e2);
                    }
                }

                ProcessManager.Start(exePath, "--quit", true, false, 0, true);
                // The app is quit and given 200 ms before the connect launch below.
                Thread.Sleep(200);
            }

            argument.Clear();

            // If the id is still empty after an import, Open returns null without connecting.
            if (string.IsNullOrEmpty(profileName))
                return null;

            if (configuration.Minimized)
            {
                argument.Append(" --minimize");
            }

            // Example: with Minimized set and an id of abc, the arguments become " --minimize
            // --connect-shortcut=abc". The id is not quoted.
            argument.Append(" --connect-shortcut=" + profileName);

            processStartInfo.Arguments = argument.ToString();
            Process process = Process.Start(processStartInfo);

            // The result carries the launched process and ProfileName, which the import branch may
            // have filled in.
            return new VPNOpenResult(true, configuration.ProfileName, process, "");
        }

        /// <summary>
        /// Returns the id of the first profile whose filePath equals ProfilePath when ProfileName
        /// is empty, or whose profileDisplayName equals ProfileName otherwise. Both comparisons are
        /// exact and case-sensitive. It returns an empty string when the file cannot be read, a
        /// level is missing or nothing matches. JObject.Parse throws on malformed JSON, and this
        /// method does not catch that exception.
        /// </summary>
        private string GetProfileId(OpenVPNConnectConfiguration configuration)
        {
            string result = String.Empty;
            string configFile;

            try
            {
                configFile = Daldevel.Utils.FileUtils.ReadAllText(Path.GetFullPath(configurationPath));
            }
            catch (Exception e)
            {
                LogManager.LogSilentErrorWithoutErrorHandling(e);
                return String.Empty;
            }

            JObject configurationObject = JObject.Parse(configFile);
            string root = configurationObject["persist:root"]?.Value<string>();
            if (root == null)
                return String.Empty;

            JObject rootObject = JObject.Parse(root);
            string status = rootObject["status"]?.Value<string>();
            if (status == null)
                return String.Empty;

            JObject statusObject = JObject.Parse(status);
            if (statusObject["profiles"] == null)
                return String.Empty;

            foreach (JToken profile in statusObject["profiles"])
            {
                // Iterating a JSON object yields its properties. First is the property's value,
                // which is the profile object with the fields read below.
                JToken value = profile.First;
                string profileName = value?["profileDisplayName"]?.Value<string>();
                string profilePath = value?["filePath"]?.Value<string>();

                if (string.IsNullOrEmpty(configuration.ProfileName))
                {
                    if (configuration.ProfilePath != profilePath)
                        continue;
                }
                else
                {
                    if (configuration.ProfileName != profileName)
                        continue;
                }

                result = value?["id"]?.Value<string>() ?? String.Empty;
                break;
            }

            return result;
        }
    }
}
