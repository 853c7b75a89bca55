namespace Daldevel.Cryptography
{
    /// <summary>
    /// Data that does not decrypt (wrong key or password, damaged data).
    /// </summary>
    public class DaldevelCryptoException : Exception
    {
        public DaldevelCryptoException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
