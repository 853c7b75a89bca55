namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a PAM provider entry.
    /// </summary>
    public class ConnectionPAMProvider
    {
        public string AnyIdentityTemplateID { get; set; }

        public PamConnectionType PamType { get; set; }
    

        public string ConnectionSubType { get; set; }
}
}
