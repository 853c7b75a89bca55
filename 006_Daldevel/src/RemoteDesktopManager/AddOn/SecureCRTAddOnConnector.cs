/*
 * Launches an external terminal client either straight to a shell on user@host or to a saved
 * session, building its command line from the XML parameters. ConnectExternal verifies the
 * installed bundle and its executable before reading the parameters. It starts the process and
 * returns null in both modes, so sessions are not tracked through that return value.
 * GetOpenedConnections instead reports every running process with the executable's name.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace RemoteDesktopManager.AddOn
{
    public class SecureCRTAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        #region Constants

        public const string ADDON_ID = "{7B177B79-1C21-453c-A7B8-64C523C21CDE}";

        private const string APPLICATION_EXECUTABLE = @"Contents/MacOS/SecureCRT";

        #endregion Constants

        #region Methods

        public override Process ConnectExternal(string parameters)
        {
            String strFullPath = InstallationPathService.GetFullPathForApplication("SecureCRT");
            // A missing, blank or Trash-located install counts as absent, and nothing is launched.
            if (String.IsNullOrEmpty(strFullPath) || strFullPath.Trim().Length == 0 || strFullPath.Contains(".Trash"))
            {
                UIService.ShowErrorMessage(String.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, "SecureCRT"));

                return null;
            }

            var securCrtFileName = Path.Combine(strFullPath, APPLICATION_EXECUTABLE);
            if (!File.Exists(securCrtFileName))
            {
                UIService.ShowWarningMessage(MsgResources.UnableToFindTheExecutable, false);

                return null;
            }

            SecureCRTConfiguration configuration = SecureCRTConfiguration.FromXml(parameters);

            var arguments = new ProcessArgumentBuilder("/");
            // The new-tab switch and the optional tab name come first, ahead of the mode-specific
            // arguments.
            if (configuration.NewTab)
            {
                arguments.AddSwitch("T");
                if (!String.IsNullOrWhiteSpace(configuration.SessionTabName))
                    arguments.AddValue("-n " + ProcessArgumentBuilder.QuoteString(configuration.SessionTabName));
            }

            if (configuration.ConnectMode == SecureCRTConnectMode.Shell)
            {
                // Joins user and host, e.g. "admin" and "srv01" give "admin@srv01"; an empty user
                // gives "@srv01".
                arguments.AddValue(ProcessArgumentBuilder.QuoteString(string.Concat(configuration.UserName, "@", configuration.Host)));
                if (!string.IsNullOrEmpty(configuration.Password))
                {
                    arguments.AddSwitch("Password ", ProcessArgumentBuilder.QuoteString(configuration.Password));
                }
                // Extra parameters are appended verbatim after the built arguments.
                Process.Start(securCrtFileName, $"{arguments} {configuration.OtherParameters}");

                return null; //Process don't allow to follow SecureCRT
            }
            else
            {
                if (!String.IsNullOrEmpty(configuration.SharedSessionsDirectory))
                {
                    // Drops one trailing backslash, e.g. "C:\Sessions\" becomes "C:\Sessions",
                    // before variables are expanded against the current engine.
                    if (configuration.SharedSessionsDirectory.EndsWith("\\"))
                    {
                        // The change applies to the parsed configuration object, not to the
                        // caller's XML.
                        configuration.SharedSessionsDirectory = configuration.SharedSessionsDirectory.Remove(configuration.SharedSessionsDirectory.Length - 1);
                    }

                    arguments.AddSwitchAndValue("F",
                        ProcessArgumentBuilder.QuoteString(
                            VariableManager.ExpandVariables(EngineCurrencyManager.CurrentEngine, configuration.SharedSessionsDirectory)));
                }

                // The session name is always passed, even when it is empty.
                arguments.AddSwitchAndValue("S", ProcessArgumentBuilder.QuoteString(configuration.SessionName));

                if (!string.IsNullOrEmpty(configuration.UserName))
                {
                    arguments.AddSwitchAndValue("L", ProcessArgumentBuilder.QuoteString(configuration.UserName));
                }
                if (!string.IsNullOrEmpty(configuration.Password))
                {
                    arguments.AddSwitchAndValue("PASSWORD",
                        ProcessArgumentBuilder.QuoteString(configuration.Password));
                }
                Process.Start(securCrtFileName, $"{arguments} {configuration.OtherParameters}");

                return null;//Process don't allow to follow SecureCRT
            }

        }

        /// <summary>
        /// Returns no editor; callers must accept null.
        /// </summary>
        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }

        public override Process[] GetOpenedConnections(Process[] processesCached)
        {
            var opennedConnection = new List<Process>();

            // The process name is the last segment of the executable path, and every running
            // process with that name counts, whatever launched it.
            var processes = Process.GetProcessesByName(Path.GetFileName(APPLICATION_EXECUTABLE));
            if (processes.Length != 0)
            {
                opennedConnection.AddRange(processes);
            }

            return opennedConnection.ToArray();
        }
        #endregion Methods
    }
}
