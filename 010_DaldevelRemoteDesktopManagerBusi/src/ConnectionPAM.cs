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

        /// <summary>
        /// The template of the "any identity" kind (empty for any, null for none).
        /// </summary>
        public string AnyIdentityTemplateID { get; set; }

        public string ProviderName { get; set; }

        public PamCheckout[] Checkouts { get; set; } = new PamCheckout[0];

        public bool LastHeartbeatSuccessful { get; set; }

        public DateTime? LastHeartbeatDateTime { get; set; }

        /// <summary>
        /// Whether the account's password is the one its provider holds, as the last check found.
        /// </summary>
        public PamSyncStatus SyncStatus { get; set; }
    }
}
