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
    }
}
