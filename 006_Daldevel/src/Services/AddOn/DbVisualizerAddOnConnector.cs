/*
 * Launches DbVisualizer through the Java launcher stub inside its app bundle, after the same
 * find-and-check steps on the bundle. Options read from the XML parameters become "-"-prefixed
 * arguments, and each is added only when non-empty. The connection name, user, password and window
 * title are quoted with QuoteString. The encoding goes in unquoted, and the prefs directory and
 * script file go in as path values. Missing files show a warning, and a failed launch returns
 * null.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
    public class DbVisualizerAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        /// <summary>
        /// The bundle's real entry point is a generic Java stub rather than a binary named after
        /// the app.
        /// </summary>
        private const string APPLICATION_EXECUTABLE = "Contents/MacOS/JavaApplicationStub";
        private const string APPLICATION_NAME = "DbVisualizer";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            string dbVisualizerExecutablePath = InstallationPathService.GetFullPathForApplication(APPLICATION_NAME);

            if (string.IsNullOrEmpty(dbVisualizerExecutablePath) || dbVisualizerExecutablePath.Trim().Length == 0 || dbVisualizerExecutablePath.Contains(".Trash"))
            {
                UIService.ShowWarningMessage(AddOnResources.MsgUnableToFindDbVisualizerExecutable, logException: false);
                return null;
            }

            string path = Path.Combine(dbVisualizerExecutablePath, APPLICATION_EXECUTABLE);

            if (!File.Exists(path))
            {
                UIService.ShowWarningMessage(AddOnResources.MsgUnableToFindDbVisualizerExecutable, logException: false);
                return null;
            }

            var cfg  = DbVisualizerConfiguration.FromXml(parameters);

            ProcessArgumentBuilder argBuilder = new ProcessArgumentBuilder("-");

            if (!string.IsNullOrEmpty(cfg.ConnectionName))
            {
                // Quoting keeps names that contain spaces together as a single argument.
                argBuilder.AddSwitchAndValue("connection", ProcessArgumentBuilder.QuoteString(cfg.ConnectionName));
            }

            if (!string.IsNullOrEmpty(cfg.UserName))
            {
                argBuilder.AddSwitchAndValue("userid", ProcessArgumentBuilder.QuoteString(cfg.UserName));
            }

            if (!string.IsNullOrEmpty(cfg.Password))
            {
                argBuilder.AddSwitchAndValue("password", ProcessArgumentBuilder.QuoteString(cfg.Password));
            }

            // The script file is passed as a bare path value with no switch in front of it. Its
            // place among the arguments follows the order of these checks.
            if (!string.IsNullOrEmpty(cfg.SQLScriptFile))
            {
                argBuilder.AddPathValue(cfg.SQLScriptFile);
            }

            if (!string.IsNullOrEmpty(cfg.DbEncoding))
            {
                // The encoding is the one value here passed without QuoteString, so it must not
                // contain spaces.
                argBuilder.AddSwitchAndValue("encoding", cfg.DbEncoding);
            }

            if (!string.IsNullOrEmpty(cfg.Prefsdir))
            {
                argBuilder.AddSwitchAndPathValue("prefsdir", cfg.Prefsdir);
            }

            if (!string.IsNullOrEmpty(cfg.CustomWindowsTitle))
            {
                argBuilder.AddSwitchAndValue("windowtitle", ProcessArgumentBuilder.QuoteString(cfg.CustomWindowsTitle));
            }

            try
            {
                return BaseSessionAddOnOptionalConnector.Start(path, argBuilder.ToString());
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
