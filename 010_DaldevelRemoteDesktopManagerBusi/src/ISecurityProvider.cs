namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Protects what a data source stores of its entries' secrets (on top of the data source's own encryption).
    /// </summary>
    public interface ISecurityProvider
    {
        string Name { get; }

        string Decrypt(string value);

        string Encrypt(string value);
    }
}
