namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A private key kept in an entry.
    /// </summary>
    public class DataPrivateKey
    {
    }
}
