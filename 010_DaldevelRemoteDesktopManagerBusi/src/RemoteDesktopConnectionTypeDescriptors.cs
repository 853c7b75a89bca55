// The kinds of session: remote desktops and remote-support tools.
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The connection type defaults to RDP but can be passed in, so RDP-like types can reuse these
    /// settings; 3389 is RDP's standard port.
    /// </summary>
    public class RDPConnectionTypeDescriptor(ConnectionType connectionType = ConnectionType.RDP) : ConnectionTypeDescriptor(connectionType, 3389)
    {
        /// <summary>
        /// RDP reports support for embedding, log-off and full screen; VNC overrides only
        /// embedding.
        /// </summary>
        public override bool SupportEmbedded => true;

        public override bool SupportLogoff => true;

        public override bool SupportFullscreen => true;

        /// <summary>
        /// Starts empty and has no setter, so callers add to this same list and it is never null.
        /// </summary>
        public List<InstallationPathInfo> InstallationPathInfoList { get; } = new List<InstallationPathInfo>();
    }

    /// <summary>
    /// 5900 is VNC's standard port; this is the only other type in this file that reports
    /// embedding.
    /// </summary>
    public class VNCConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.VNC, 5900)
    {
        public override bool SupportEmbedded => true;
    }

    /// <summary>
    /// Apple Remote Desktop shares VNC's port 5900 but overrides nothing, so it takes every base
    /// default.
    /// </summary>
    public class AppleRemoteDesktopConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.ARD, 5900);
    /// <summary>
    /// Types given no port use the base constructor's single-argument form.
    /// </summary>
    public class TeamViewerConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.TeamViewer);
    public class LogMeInConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.LogMeIn);
    public class CitrixConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.ICA);
    public class CitrixWebConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.CitrixWeb);
    /// <summary>
    /// 6129, 4899 and 5631 are the usual ports of Dameware, Radmin and pcAnywhere.
    /// </summary>
    public class DamewareConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Dameware, 6129);
    public class RadminConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Radmin, 4899);
    public class PCAnywhereConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.PCAnywhere, 5631);

    public class RemoteAssistanceConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.RemoteAssistance)
    {
        /// <summary>
        /// Marked deprecated; GoToAssist is the only other type in this file marked that way.
        /// </summary>
        public override bool IsDeprecated => true;
    }

    public class HpRGSConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.HPRGS, 42966);
    public class JumpDesktopConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.JumpDesktop);
    public class ScreenConnectConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.ScreenConnect);
    /// <summary>
    /// 6000 is the X11 port for display zero.
    /// </summary>
    public class XWindowConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.XWindow, 6000);

    public class GoToAssistConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.GoToAssist)
    {
        public override bool IsDeprecated => true;
    }

    public class SplashtopDashboardConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SplashtopDashboard);
    /// <summary>
    /// 16992 is Intel AMT's HTTP port; iDRAC and iLO use 443, the HTTPS port.
    /// </summary>
    public class IntelAMTConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.IntelAMT, 16992);
    public class IDracConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.IDrac, 443);
    public class ILOConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.ILO, 443);
}
