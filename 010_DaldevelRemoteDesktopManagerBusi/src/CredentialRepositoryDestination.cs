namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where credentials taken from another entry are used.
    /// </summary>
    public enum CredentialRepositoryDestination
    {
        None,
        Custom,
        VPN,
        GatewayCaller,
        GatewayDestination
    }
}
