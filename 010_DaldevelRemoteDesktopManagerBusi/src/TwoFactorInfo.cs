namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A data source's second factor: its kind, the shared secret (authenticator key, YubiKey identity) or the Duo
    /// account that checks it.
    /// </summary>
    public class TwoFactorInfo
    {
        public TwoFactorAuthenticationType AuthenticationType { get; set; }

        public string DuoApiHostname { get; set; }

        public string DuoIntegrationKey { get; set; }

        public string DuoSecretKey { get; set; }

        public string DuoUsername { get; set; }

        public string Secret { get; set; }

        public bool IsConfigured => AuthenticationType != TwoFactorAuthenticationType.None;

        /// <summary>
        /// Configured with what its check needs: the Duo account for Duo, the secret for the others.
        /// </summary>
        public bool IsAvailable => IsConfigured && !string.IsNullOrEmpty(AuthenticationType == TwoFactorAuthenticationType.Duo ? DuoIntegrationKey : Secret);
    }
}
