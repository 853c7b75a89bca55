namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The WebDav settings of an entry: the private key it logs on with.
    /// </summary>
    public class WebDavConnection : PrivateKeySettings
    {
    }
}
