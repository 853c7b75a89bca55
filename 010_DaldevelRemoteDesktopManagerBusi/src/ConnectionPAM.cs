namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The PAM settings of an entry: its provider, its kind of account, and the account lifecycle policy it follows.
    /// </summary>
    public class ConnectionPAM
    {
        public string ProviderId { get; set; }

        public PamConnectionType PamType { get; set; }

        public string PolicyID { get; set; }
    

        public string ConnectionSubType { get; set; }

        public string AnyIdentityTemplateID { get; set; }
}
}
