namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The Scp settings of an entry: the private key it logs on with.
    /// </summary>
    public class ScpConnection : PrivateKeySettings
    {
    }
}
