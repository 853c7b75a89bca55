namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// When an entry opens its VPN: never, as its folder says, when a URL does not answer, or only through a gateway.
    /// </summary>
    public enum VPNMode
    {
        None,

        Inherited,

        CheckIfURLcodeIsValid,

        DaldevelGatewayOnly,
        Auto,
        Default
    }
}
