/*
 * Starts the PCoIP client app bundle with double-dash options built from the session's XML
 * parameters. After the install and binary checks, text values are wrapped by EnsureQuote before
 * being added. Flags add bare switches, and the security mode maps to a numeric value. Exceptions
 * from Start give null.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
    public class TeradiciPCOIPClientAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        private const string APPLICATION_EXECUTABLE = @"Contents/MacOS/PCoIPClient";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            var installationFolder = InstallationPathService.GetFullPathForApplication("PCoIPClient");

            if (string.IsNullOrEmpty(installationFolder) ||
                installationFolder.Trim().Length == 0 ||
                installationFolder.Contains(".Trash"))
            {
                UIService.ShowWarningMessage(AddOnResources.UnableToFindTeradiciPCOIPClientExecutable);
                return null;
            }

            var executablePath = Path.Combine(installationFolder, APPLICATION_EXECUTABLE);

            if (!File.Exists(executablePath))
            {
                UIService.ShowWarningMessage(AddOnResources.UnableToFindTeradiciPCOIPClientExecutable);
                return null;
            }

            var configuration = TeradiciPCOIPClientConfiguration.FromXml(parameters);
            // The builder is given "--" for the long-form options added below.
            var processBuilder = new ProcessArgumentBuilder("--");

            if (!string.IsNullOrEmpty(configuration.Host))
            {
                // A host goes in as connection-broker or hard-host, never both. With no host,
                // neither option is added.
                if (configuration.IsConnectionBroker)
                {
                    // Each text value below goes through EnsureQuote, so values with spaces stay
                    // in one argument.
                    processBuilder.AddSwitchAndValue("connection-broker", EnsureQuote(configuration.Host));
                }
                else
                {
                    processBuilder.AddSwitchAndValue("hard-host", EnsureQuote(configuration.Host));
                }
            }

            if (!string.IsNullOrEmpty(configuration.UserName))
            {
                processBuilder.AddSwitchAndValue("username", EnsureQuote(configuration.UserName));
            }

            if (!string.IsNullOrEmpty(configuration.Password))
            {
                processBuilder.AddSwitchAndValue("password", EnsureQuote(configuration.Password));
            }

            if (!string.IsNullOrEmpty(configuration.Domain))
            {
                processBuilder.AddSwitchAndValue("domain", EnsureQuote(configuration.Domain));
            }

            if (!string.IsNullOrEmpty(configuration.VMName))
            {
                processBuilder.AddSwitchAndValue("desktop", EnsureQuote(configuration.VMName));
            }

            if (configuration.ShowMultiMonitorMenu)
            {
                processBuilder.AddSwitch("multimonitor");
            }

            if (configuration.Headless)
            {
                processBuilder.AddSwitch("headless");
            }

            // NotSet adds nothing. The three listed modes map to "0", "1" and "2". Any other value
            // matches no case and also adds nothing.
            if (configuration.SecurityMode != TeradiciPCOIPClientConfiguration.TeradiciPCOIPClientSecurityMode.NotSet)
            {
                switch (configuration.SecurityMode)
                {
                    case TeradiciPCOIPClientConfiguration.TeradiciPCOIPClientSecurityMode.ReysetPolicy:
                        processBuilder.AddSwitchAndValue("security-mode", "0");
                        break;
                    case TeradiciPCOIPClientConfiguration.TeradiciPCOIPClientSecurityMode.AllowConnectionBelowLevelOfSecurity:
                        processBuilder.AddSwitchAndValue("security-mode", "1");
                        break;
                    case TeradiciPCOIPClientConfiguration.TeradiciPCOIPClientSecurityMode.FullSecurity:
                        processBuilder.AddSwitchAndValue("security-mode", "2");
                        break;
                }
            }

            if (configuration.QuitAfterDisconnect)
            {
                // Passed as the literal text "True", not as a bare switch.
                processBuilder.AddSwitchAndValue("quit-after-disconnect", "True");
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

        /// <summary>
        /// Wraps a value in double quotes, adding only the ones that are missing. For example, abc
        /// becomes "abc", "abc becomes "abc" and abc" becomes "abc". Quotes inside the value are
        /// left as they are.
        /// </summary>
        private static string EnsureQuote(string value)
        {
            // Null or empty is returned unchanged, but the callers only pass non-empty values.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            
            // A value already quoted at both ends is returned as is. A single " character also
            // passes this test, since it both starts and ends with a quote.
            if (value.StartsWith('"') && value.EndsWith('"'))
            {
                return value;
            }
            if (!value.StartsWith('"'))
            {
                value = "\"" + value;
            }

            if (!value.EndsWith('"'))
            {
                value = value + "\"";
            }

            return value;
        }
    }
}
