using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Services.AddOn
{
    public class VMwareViewAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        private const string OMNISSA_APPLICATION_NAME = "Omnissa Horizon Client";
        private const string VMWARE_APPLICATION_NAME = "VMware Horizon Client";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            if (!IsApplicationInstalled())
            {
                UIService.ShowWarningMessage(
                    Daldevel.RemoteDesktopManager.Properties.AddOnResources.UnableToFindVMWareViewExecutable);
                return null;
            }

            var configuration = VMwareViewConfiguration.FromXml(parameters);
            var uri = BuildUri(configuration);

            try
            {
                // The argument-list overload passes the URI as a single argument with no shell
                // quoting. The process returned is the open command itself, not the Horizon
                // client.
                return new ExternalConnectionAddOnResult(Process.Start("open", new[] { uri }));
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

        private static string BuildUri(VMwareViewConfiguration configuration)
        {
            var uri = new StringBuilder("vmware-view://");

            // Add username if provided and if not logging in as current user
            if (!configuration.LogInAsCurrentUser && !string.IsNullOrEmpty(configuration.UserName))
            {
                // The user name is escaped before the @ separator, so an @ inside a user name
                // cannot be mistaken for it.
                uri.Append(Uri.EscapeDataString(configuration.UserName));
                uri.Append('@');
            }

            // Add server
            if (!string.IsNullOrEmpty(configuration.Server))
            {
                // The server is appended without escaping, unlike the user and desktop parts.
                uri.Append(configuration.Server);
            }

            // Add port if specified
            if (!string.IsNullOrEmpty(configuration.Port))
            {
                // The port is added only when set. Without a server this still yields a bare
                // ":port" after the scheme.
                uri.Append(':');
                uri.Append(configuration.Port);
            }

            // Add desktop/pool name if specified
            if (!string.IsNullOrEmpty(configuration.DesktopName))
            {
                // The desktop or pool name becomes one escaped path segment, so a slash in the
                // name is encoded instead of splitting the path.
                uri.Append('/');
                uri.Append(Uri.EscapeDataString(configuration.DesktopName));
            }

            // Add query parameters
            var queryParams = new List<string>();

            // Always add action for auto-connect
            queryParams.Add("action=start-session");

            // Add domain name if provided
            if (!string.IsNullOrEmpty(configuration.DomainName))
            {
                queryParams.Add($"domainName={Uri.EscapeDataString(configuration.DomainName)}");
            }

            // Add desktop protocol preference
            if (!string.IsNullOrEmpty(configuration.DesktopProtocol))
            {
                queryParams.Add($"desktopProtocol={Uri.EscapeDataString(configuration.DesktopProtocol)}");
            }

            // Add desktop layout/screen size
            if (!string.IsNullOrEmpty(configuration.DesktopLayout))
            {
                // An explicit DesktopLayout string takes precedence over the screen-size setting.
                queryParams.Add($"desktopLayout={Uri.EscapeDataString(configuration.DesktopLayout)}");
            }
            else if (configuration.VMwareViewScreenSize == VMwareViewScreenSize.Custom)
            {
                // Convert custom size to WxH format
                string customLayout = $"{configuration.CustomWidth}x{configuration.CustomHeight}";
                // Custom size is written as width x height, for example 1280 and 720 give
                // "1280x720", which escaping leaves unchanged.
                queryParams.Add($"desktopLayout={Uri.EscapeDataString(customLayout)}");
            }
            else if (configuration.VMwareViewScreenSize != VMwareViewScreenSize.NotSet)
            {
                // Other sizes send the enum member's name. NotSet sends no layout at all.
                queryParams.Add($"desktopLayout={Uri.EscapeDataString(configuration.VMwareViewScreenSize.ToString())}");
            }

            // Append query parameters if any exist
            if (queryParams.Count > 0)
            {
                // action=start-session is always in the list, so this test always passes and the
                // query part is always present.
                uri.Append('?');
                uri.Append(string.Join("&", queryParams));
            }

            return uri.ToString();
        }

        private static bool IsApplicationInstalled()
        {
            // The Omnissa name is tried first. The VMware name is only consulted when that lookup
            // fails one of the three tests.
            var omnissaInstallationFolder = InstallationPathService.GetFullPathForApplication(OMNISSA_APPLICATION_NAME);
            if (!string.IsNullOrEmpty(omnissaInstallationFolder) &&
                omnissaInstallationFolder.Trim().Length > 0 &&
                !omnissaInstallationFolder.Contains(".Trash"))
            {
                return true;
            }

            var vmwareInstallationFolder = InstallationPathService.GetFullPathForApplication(VMWARE_APPLICATION_NAME);
            // The same tests as the other connectors apply: non-empty, not blank, and not inside a
            // .Trash folder.
            return !string.IsNullOrEmpty(vmwareInstallationFolder) &&
                   vmwareInstallationFolder.Trim().Length > 0 &&
                   !vmwareInstallationFolder.Contains(".Trash");
        }
    }
}
