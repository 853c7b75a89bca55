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

        public bool ForceDisableAllSessionEvents { get; set; }

        /// <summary>
        /// How the sessions' events run whatever the options say: 0 as set, 2 prompt, 3 by risk level, 4 never, 5 as the root entry says.
        /// </summary>
        public int SessionEventsExecution { get; set; }

        public int AllowSyncAllVaultsBackground { get; set; }

        /// <summary>
        /// Whether the servers' certificates are checked for revocation: forced, denied, or left to the user's option.
        /// </summary>
        public PolicyValue CheckForServerCertificateRevocation { get; set; }

    

        public bool DisableMyPersonalCredentials { get; set; }

        public bool DisableMyPersonalPrivateKey { get; set; }

        public bool DisableMyPrivilegedAccount { get; set; }
    }
}
