namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The entries a VMware synchronizer makes for the virtual machines: by template, VMRC or RDP.
    /// </summary>
    public enum VMWareSyncConnectionType
    {
        Default,
        VMRC,
        RdpDefault
    }
}
