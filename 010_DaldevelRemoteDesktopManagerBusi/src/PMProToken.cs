namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A Password Manager Pro API token kept on this computer (in the keychain), named so that entries refer to it.
    /// </summary>
    public class PMProToken
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Token { get; set; }
    }
}
