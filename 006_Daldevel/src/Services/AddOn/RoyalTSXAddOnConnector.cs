using System;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
    public class RoyalTSXAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        private const string APPLICATION_NAME = "Royal TSX";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            var installationFolder = InstallationPathService.GetFullPathForApplication(APPLICATION_NAME);

            if (string.IsNullOrEmpty(installationFolder) ||
                installationFolder.Trim().Length == 0 ||
                installationFolder.Contains(".Trash"))
            {
                UIService.ShowWarningMessage(AddOnResources.MsgUnableToFindRoyalTSXExecutable);
                return null;
            }

            var uri = BuildRtsxUrl(RoyalTSConfiguration.FromXml(parameters));

            try
            {
                // The URL is passed to open, so macOS hands it to whichever app handles the rtsx
                // scheme. Exceptions are swallowed and give null.
                return Start("/usr/bin/open", uri);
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

        private static string BuildRtsxUrl(RoyalTSConfiguration configuration)
        {
            var protocol = GetConnectionType(configuration.ConnectionType);
            var host = System.Uri.EscapeDataString(configuration.HostName);

            if (configuration.Mode == RoyalTSConfiguration.RoyalTSMode.URL)
            {
                var uri = $"rtsx://{protocol}%3a%2f%2f{host}?action=connect&using=adhoc";

                // User name and password are each added only when non-empty and are escaped, so
                // characters such as & or = cannot break the query.
                if (!string.IsNullOrEmpty(configuration.UserName))
                {
                    uri += $"&username={System.Uri.EscapeDataString(configuration.UserName)}";
                }

                if (!string.IsNullOrEmpty(configuration.Password))
                {
                    uri += $"&password={System.Uri.EscapeDataString(configuration.Password)}";
                }

                return uri;
            }

            // In any mode other than URL, no credentials are sent and Royal TSX is told to
            // use=name.
            return $"rtsx://{protocol}%3a%2f%2f{host}?action=connect&using=name";
        }

        private static string GetConnectionType(string connectionType)
        {
            // A null or empty type falls back to "rdp". Anything else is only lowercased, so "SSH"
            // becomes "ssh".
            if (string.IsNullOrEmpty(connectionType))
            {
                return "rdp";
            }

            return connectionType.ToLowerInvariant();
        }
    }
}
