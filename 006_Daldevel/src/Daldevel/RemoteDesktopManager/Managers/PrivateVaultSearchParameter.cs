using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What is looked for in the private vault: a name, among some kinds of entry.
    /// </summary>
    public class PrivateVaultSearchParameter
    {
        public ConnectionType[] ConnectionTypes { get; set; }

        public string SearchString { get; set; }
    }
}
