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
    

        public bool DisableMyPersonalCredentials { get; set; }

        public bool DisableMyPersonalPrivateKey { get; set; }

        public bool DisableMyPrivilegedAccount { get; set; }
}
}
