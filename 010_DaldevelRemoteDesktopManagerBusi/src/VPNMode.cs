namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// When an entry opens its VPN: never, as its folder says, always, or after checking whether the host answers.
    /// </summary>
    public enum VPNMode
    {
        None,
        Inherited,
        Auto,
        CheckIfURLcodeIsValid,
        DaldevelGatewayOnly
    }
}
