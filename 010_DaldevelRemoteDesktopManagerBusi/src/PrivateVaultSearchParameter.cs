namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What to look for in the private vault: a name (* and ? stand for any text and any one character) and the kinds
    /// of entry (any kind when none is given).
    /// </summary>
    public class PrivateVaultSearchParameter
    {
        public string SearchString { get; set; }

        public ConnectionType[] ConnectionTypes { get; set; }
    }
}
