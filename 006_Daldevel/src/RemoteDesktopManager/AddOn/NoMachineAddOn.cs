/*
 * Launches an external remote-access client for a session whose settings arrive as XML parameters.
 * ConnectExternal locates the installed application bundle and parses the parameters. It then
 * passes either an existing profile file or a profile generated from embedded data as the single
 * argument, and finally starts the bundle's executable. Credentials are read and written by
 * parsing the parameter XML, changing one field and serializing it again. Generating a profile
 * goes through CreateProfileFile, which rewrites the login user inside the embedded profile via
 * ModifyXml.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace RemoteDesktopManager.AddOn
{
    /// <summary>
    /// Launch external tool NoMachine to a remote host
    /// </summary>  
    public class NoMachineAddOn : BaseSessionAddOnOptional
    {
        /// <summary>
        /// Parsed into the Guid that AddOnID returns on each read.
        /// </summary>
        public const string ADDON_ID = "{A393AA98-30CA-432B-8B59-11FE36716A1C}";

        /// <summary>
        /// Relative path of the executable inside the application bundle, joined to the located
        /// bundle path before launch.
        /// </summary>
        private const string APPLICATION_EXECUTABLE = @"Contents/MacOS/nxplayer";
        private const string APPLICATION_NAME = "NoMachine";
        private const string DEFAULT_PATH = "NoMachine.app";

        /// <inheritdoc/>
        public override string AddOnDescription
        {
            get { return "NoMachine AddOn"; }
        }

        /// <inheritdoc/>
        public override Guid AddOnID
        {
            get { return new Guid(ADDON_ID); }
        }

        /// <inheritdoc/>
        public override string AddOnVersion
        {
            get { return GetType().Assembly.GetName().Version.ToString(); }
        }

        /// <inheritdoc/>
        public override ConnectionCategory ConnectionCategory
        {
            get { return ConnectionCategory.RemoteAccess; }
        }

        /// <inheritdoc/>
        public override string Name
        {
            get { return APPLICATION_NAME; }
        }

        public override bool SupportCredentialRepository => true;

        public override bool SupportCredentials => true;

        public override string SvgName => APPLICATION_NAME;

        /// <inheritdoc/>
        public override Process ConnectExternal(string parameters)
        {
            var nxClient = InstallationPathService.GetFullPathForApplication(APPLICATION_NAME);

            // A missing, blank or Trash-located installation counts as not installed: the user
            // sees an error and no process starts.
            if (string.IsNullOrEmpty(nxClient) || nxClient.Trim().Length == 0 || nxClient.Contains(".Trash"))
            {
                UIService.ShowErrorMessage(string.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, APPLICATION_NAME));

                return null;
            }

            var configuration = NoMachineConfiguration.FromXml(parameters);

            var arguments = new ProcessArgumentBuilder(string.Empty);

            // A profile path with no embedded data means a file on disk. Embedded data takes
            // precedence whenever present, and with neither, no argument is passed.
            if (!string.IsNullOrEmpty(configuration.Profile) && configuration.ProfileData == null) // file
            {
                if (!File.Exists(configuration.Profile))
                {
                    UIService.ShowErrorMessage(string.Format(MsgResources.ExternalProfileFileXNoLongerExists, configuration.Profile));
                    return null;
                }

                arguments.AddValue(ProcessArgumentBuilder.QuoteString(configuration.Profile));
            }
            else if (configuration.ProfileData != null) // hardcoded data
            {
                // The generated file's path is passed quoted; CreateProfileFile returns an empty
                // string when generation fails.
                arguments.AddValue(ProcessArgumentBuilder.QuoteString(this.CreateProfileFile(configuration)));
            }

            var executable = Path.Combine(nxClient, APPLICATION_EXECUTABLE);

            // The executable is checked only after any profile file has been generated.
            if (!File.Exists(executable))
            {
                UIService.ShowWarningMessage(MsgResources.UnableToFindNoMachineExecutable, false);
                return null;
            }

            // Returns the started process so the caller can follow the session.
            return Process.Start(executable, arguments.ToString());
        }

        /// <inheritdoc/>
        public override ISessionEditorUserControl CreateEditor()
        {
            // No editor is offered; asking for one throws.
            throw new PlatformNotSupportedException();
        }

        public override string GetPassword(string parameters, Connection connection)
        {
            return NoMachineConfiguration.FromXml(parameters).Password;
        }

        public override string GetUserName(string parameters, Connection connection)
        {
            return NoMachineConfiguration.FromXml(parameters).Username;
        }

        public override string SetPassword(string parameters, string password, Connection connection)
        {
            // The caller's XML string is left unchanged, and the updated XML is returned.
            var parametersConfiguration = NoMachineConfiguration.FromXml(parameters);
            parametersConfiguration.Password = password;
            return parametersConfiguration.ToXml();
        }

        public override string SetUserName(string parameters, string userName, Connection connection)
        {
            var parametersConfiguration = NoMachineConfiguration.FromXml(parameters);
            parametersConfiguration.Username = userName;
            return parametersConfiguration.ToXml();
        }

        private string CreateProfileFile(NoMachineConfiguration configuration)
        {
            if (configuration == null)
            {
                return null;
            }

            var val = configuration.ProfileData;
            var profileFilename = configuration.Profile;

            // The temporary file is named after the Profile value, e.g. "office" gives
            // "office.nxs" in the temp directory; a null Profile gives ".nxs".
            var result = Path.Combine(FileService.TempDirectory, $"{profileFilename}.nxs");

            try
            {
                if (File.Exists(result))
                {
                    File.Delete(result);
                }

                using (var fs = File.Create(result))
                {
                    // do nothing
                }

                // Decodes every byte but the last with the platform's default encoding. An empty
                // array makes the count negative, which throws and ends in the catch below.
                var encodedData = Encoding.Default.GetString(val, 0, val.Length - 1);

                var document = new XmlDocument();
                document.LoadXml(encodedData);

                // The login user is rewritten only when the configuration has a username;
                // otherwise the embedded profile is written unchanged.
                if (!string.IsNullOrEmpty(configuration.Username))
                {
                    this.ModifyXml(document, configuration);
                }

                var data = document.OuterXml;

                // When serialization writes an empty "[]" after the doctype name, this replacement
                // restores the bare doctype form in the written file.
                data = data.Replace("<!DOCTYPE NXClientSettings[]>", "<!DOCTYPE NXClientSettings>");

                File.WriteAllText(result, data);

                return result;
            }
            catch (Exception exception)
            {
                // Failures are logged without being shown to the user and yield an empty path.
                exception.LogSilentError();
                return string.Empty;
            }
        }

        private void ModifyXml(XmlDocument document, NoMachineConfiguration configuration)
        {
            // Expects the settings root to be the second top-level node, e.g. after an XML
            // declaration; documents with fewer nodes are left unchanged.
            if (document.ChildNodes.Count < 2)
            {
                return;
            }

            var data = document.ChildNodes[1];

            if (!data.HasChildNodes)
                return;

            for (var i = 0; i < data.ChildNodes.Count; i++)
            {
                var element = data.ChildNodes[i];

                if (element.Attributes != null && element.Attributes.Count > 0)
                {
                    for (var j = 0; j < element.Attributes.Count; j++)
                    {
                        // A section is matched when any of its attribute values is "login",
                        // ignoring case.
                        if (element.Attributes[j].Value.ToLowerInvariant() != "login") continue;

                        if (!element.HasChildNodes)
                            continue;

                        for (var k = 0; k < element.ChildNodes.Count; k++)
                        {
                            var child = element.ChildNodes[k];

                            if (child.Attributes == null || child.Attributes.Count <= 0) continue;

                            // Within a login section, any child with a key attribute equal to
                            // "user" (case ignored) gets its value attribute overwritten, e.g.
                            // key="User" value="old" ends with value set to the configured
                            // username.
                            if (child.Attributes.Cast<XmlAttribute>().Any(attr => attr.Name.ToLowerInvariant() == "key" && attr.Value.ToLowerInvariant() == "user"))
                            {
                                for (var n = 0; n < child.Attributes.Count; n++)
                                {
                                    var nxAttr = child.Attributes[n];

                                    if (nxAttr.Name.ToLowerInvariant() != "value") continue;

                                    nxAttr.Value = configuration.Username;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
