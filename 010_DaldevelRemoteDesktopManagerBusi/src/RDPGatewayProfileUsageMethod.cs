namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Which gateway an RDP session uses: the default one, or the one the entry names.
    /// </summary>
    public enum RDPGatewayProfileUsageMethod
    {
        Default,
        Specific
    }
}
