namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where a value comes from.
    /// </summary>
    public enum CredentialSourceMode
    {
        Inherit,
        Field,
        PropertyEntry,
        Modal,
        Vault,
        Prompt
    }
}
