// The connectors of the kinds of session that this build opens: each opens an entry's session as its kind does.
using System;
using AppKit;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An RDP session, embedded: the sandboxed helper program (RDPProcess) runs it, handed the entry's host, port,
    /// credentials and screen; it ends when the helper reports the disconnection, and closing it stops the helper.
    /// </summary>
    public class RDPConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
        public override bool CanOpen => true;

        public override ConnectionResult Open(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            var process = new Daldevel.RemoteConnections.RDPProcess(null);
            if (!process.Launch(true))
            {
                process.Stop();
                UIService.ShowErrorMessage($"The RDP session of {connection.Name} could not start.");
                return null;
            }

            var result = new ConnectionResult(connection.ConnectionType, connection, openConnectionMode, null, null) { RDPProcess = process };
            var ended = () => { System.Threading.Tasks.Task.Run(() => ConnectionManager.CloseConnection(engine, result)); };
            process.RDMProxy.DisconnectionCompletedCallback = () => ended();
            process.OnConnectionStatusChangeCallback = (sender, e) => ended();
            // The entry has no server authentication level here: RDP's default one, connect and don't warn.
            process.RDMProxy.VerifyX509CertificateCallback = (data, host, port, flags) => 1;
            process.RDMProxy.AuthenticateCallback = (ref string userName, ref string password, ref string domain) => true;

            var settings = new NSMutableDictionary();
            foreach (var (key, value) in new (string, NSObject)[] {
                ("Host", new NSString(ConnectionTypeManager.GetHost(engine, connection))), ("Port", NSNumber.FromInt32(ConnectionTypeManager.GetHostPort(engine, connection))),
                ("Username", new NSString(ConnectionManager.ExtractUserName(engine, connection, true) ?? string.Empty)), ("Domain", new NSString(ConnectionManager.ExtractDomain(engine, connection, true) ?? string.Empty)),
                ("Password", new NSString(ConnectionManager.ExtractPassword(engine, connection, CredentialResolveMode.Resolved, true) ?? string.Empty)),
                ("Width", NSNumber.FromInt32(connection.RDP.DesktopWidth)), ("Height", NSNumber.FromInt32(connection.RDP.DesktopHeight)), ("ColorDepth", NSNumber.FromInt32(RDPManager.GetColorIntValue(connection.RDP.ScreenColor))) })
                settings.Add(new NSString(key), value);
            process.RDPProxy.SetSettings(settings);

            if (process.RDPProxy.Connect() != 0)
            {
                UIService.ShowErrorMessage($"The RDP session of {connection.Name} did not connect: {process.RDPProxy.GetConnectionError()}");
                process.Stop();
                return null;
            }

            process.RDPProxy.StartUpdateProcess();
            return result;
        }

        public override void AfterClose(ConnectionResult connectionResult)
        {
            var process = connectionResult.RDPProcess;
            if (process == null)
            {
                return;
            }

            if (process.Connected && process.RDPProxy.Connected)
            {
                // The helper releases the session (its frame buffer) once it reports the disconnection.
                var disconnected = new System.Threading.ManualResetEventSlim();
                process.RDMProxy.DisconnectionCompletedCallback = disconnected.Set;
                process.RDPProxy.Disconnect();
                disconnected.Wait(5000);
            }

            process.Stop();
        }
    }

    /// <summary>
    /// A web site: its address opened in the entry's browser, with the entry's browser settings.
    /// </summary>
    public class WebBrowserConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
        public override bool CanOpen => true;

        public override ConnectionResult Open(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            return new Services.WebBrowserService().OpenBrowser(connection, connection.Web, ConnectionTypeManager.GetHostUrl(engine, connection), connection.WebBrowserApplication, openConnectionMode);
        }
    }

    /// <summary>
    /// A session of an add-on: the add-on starts its application with the entry's add-on settings; that process is the session.
    /// </summary>
    public class AddOnConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
        public override bool CanOpen => true;

        public override ConnectionResult Open(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            var connector = (BaseSessionAddOnOptionalConnector)((AddOnConnectionTypeDescriptor)Descriptor).SessionAddOn;
            var process = connector.ConnectExternal(connection.AddOn.Properties, connection)?.Process;
            return process == null ? null : new ConnectionResult(connection.ConnectionType, connection, openConnectionMode, process, null);
        }
    }

    /// <summary>
    /// A VPN entry: its session is its VPN.
    /// </summary>
    public class VPNConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
        public override bool CanOpen => true;

        public override ConnectionResult Open(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            var vpn = ConnectionManager.OpenVPN(engine, connection);
            return vpn == null ? null : new ConnectionResult(connection.ConnectionType, connection, openConnectionMode, null, null) { VpnResult = vpn };
        }
    }

    /// <summary>
    /// A session that an application of macOS runs: the entry's address, scheme://[user@]host[:port], handed to the
    /// system, which opens it in the application of its scheme. Nothing tells when that session ends: it stays open until
    /// it is closed.
    /// </summary>
    public abstract class SystemAddressConnectionConnectorDescriptor(string scheme) : ConnectionConnectorDescriptor
    {
        public override bool CanOpen => true;

        public override ConnectionResult Open(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            var port = ConnectionTypeManager.GetHostPort(engine, connection);
            var address = new UriBuilder(scheme, ConnectionTypeManager.GetHost(engine, connection), port == Descriptor.GetDefaultPort(connection) ? -1 : port)
                { UserName = Uri.EscapeDataString(ConnectionManager.ExtractUserName(engine, connection, true) ?? string.Empty) };
            var url = NSUrl.FromString(address.ToString().TrimEnd('/'));
            if (url == null || !NSWorkspace.SharedWorkspace.OpenUrl(url))
            {
                return null;
            }

            return new ConnectionResult(connection.ConnectionType, connection, openConnectionMode, null, null);
        }
    }

    /// <summary>
    /// A VNC session, in Screen Sharing.
    /// </summary>
    public class VNCConnectionConnectorDescriptor() : SystemAddressConnectionConnectorDescriptor("vnc");

    /// <summary>
    /// An Apple Remote Desktop session, in Screen Sharing (VNC).
    /// </summary>
    public class AppleRemoteDesktopConnectionConnectorDescriptor() : SystemAddressConnectionConnectorDescriptor("vnc");

    /// <summary>
    /// An SSH shell, in Terminal.
    /// </summary>
    public class NativeSshShellConnectionConnectorDescriptor() : SystemAddressConnectionConnectorDescriptor("ssh");

    /// <summary>
    /// A document: written to a file, which the system opens in its application.
    /// </summary>
    public class ConnectionDocumentConnectorDescriptor : ConnectionConnectorDescriptor
    {
        public override bool CanOpen => true;

        public override ConnectionResult Open(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            var fileName = DocumentTypeManager.ExportDocumentToFile(engine, connection);
            if (string.IsNullOrEmpty(fileName) || !NSWorkspace.SharedWorkspace.OpenUrl(NSUrl.FromFilename(fileName)))
            {
                return null;
            }

            return new ConnectionResult(connection.ConnectionType, connection, openConnectionMode, null, null);
        }
    }
}
