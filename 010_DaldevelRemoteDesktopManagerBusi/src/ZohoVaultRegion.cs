namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The data centre that holds a Zoho Vault account.
    /// </summary>
    public enum ZohoVaultRegion
    {
        US,
        EU,
        IN,
        AU,
        CN
    }
}
