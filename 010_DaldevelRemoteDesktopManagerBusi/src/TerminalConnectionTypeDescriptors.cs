// The kinds of session: terminals, shells and tunnels.
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Each descriptor ties a connection type to its base constructor. Types with a port pass their
    /// standard one: 22 for SSH types, 23 for Telnet and TN5250, 1080 for the proxy tunnel.
    /// </summary>
    public class PuttyConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Putty, 22);

    /// <summary>
    /// The SSH shell, like Telnet below, overrides SupportEmbedded to return true.
    /// </summary>
    public class NativeSshShellConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SSHShell, 22)
    {
        public override bool SupportEmbedded => true;
    }

    public class NativeTelnetConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Telnet, 23)
    {
        public override bool SupportEmbedded => true;
    }

    /// <summary>
    /// The serial port, the key dashboard and the local consoles pass no port number.
    /// </summary>
    public class NativeSerialConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SerialPort);
    public class NativeSshTunnelConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SSHTunnel, 22);
    public class NativePortForwardConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SSHPortForward, 22);
    public class NativeSshKeyDashboardConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SSHKeyDashboard);
    public class ITermConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.ITerm);
    public class TerminalConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.TerminalConsole);
    public class CommandLineConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.CommandLine);
    public class PowerShellConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.PowerShell);
    public class TN5250ConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.TN5250, 23);
    /// <summary>
    /// Port 1080 is the standard SOCKS port.
    /// </summary>
    public class ProxyTunnelConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.ProxyTunnel, 1080);
}
