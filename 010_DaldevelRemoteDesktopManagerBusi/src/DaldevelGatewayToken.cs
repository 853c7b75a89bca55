namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The access token that a Daldevel Gateway grants for one session through it.
    /// </summary>
    public class DaldevelGatewayToken
    {
        public string Token { get; set; }
    }
}
