namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// When an RDP session goes through its gateway.
    /// </summary>
    public enum RDPGatewayUsageMethod
    {
        Never,
        Always
    }
}
