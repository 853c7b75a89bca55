namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The Ftp settings of an entry: the private key it logs on with.
    /// </summary>
    public class FtpConnection : PrivateKeySettings
    {
    }
}
