namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The Putty settings of an entry: the private key it logs on with.
    /// </summary>
    public class PuttyConnection : PrivateKeySettings
    {
    }
}
