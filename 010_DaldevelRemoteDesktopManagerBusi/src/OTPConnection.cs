namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The one-time password settings of an entry: its secret key and where the key comes from.
    /// </summary>
    public class OTPConnection
    {
        public string Key { get; set; }

        public CredentialSourceMode SourceMode { get; set; }
    

        public void Assign(OTPConnection source)
        {
            Key = source.Key;
            SourceMode = source.SourceMode;
        }
}
}
