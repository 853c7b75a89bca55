namespace Daldevel.Cryptography
{
    /// <summary>
    /// An asymmetric key pair (see Managed.GenerateKeyPair).
    /// </summary>
    public class KeyPair
    {
        public byte[] PrivateKey { get; set; }

        public byte[] PublicKey { get; set; }
    }
}
