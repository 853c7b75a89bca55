namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The administrator's policies of the application.
    /// </summary>
    public class ApplicationPolicy
    {
        /// <summary>
        /// Every update, betas included, is offered.
        /// </summary>
        public bool ForceUpdatingAllUpdateAndBeta { get; set; }

        /// <summary>
        /// Whether the servers' certificates are checked for revocation: forced, denied, or left to the user's option.
        /// </summary>
        public PolicyValue CheckForServerCertificateRevocation { get; set; }
    }
}
