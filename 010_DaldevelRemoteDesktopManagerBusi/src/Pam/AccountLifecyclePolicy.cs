namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What happens to a PAM account over time: at check-in, heartbeats, password resets, the password template,
    /// and where a new password is propagated.
    /// </summary>
    public class AccountLifecyclePolicy
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public bool IsBuiltIn { get; set; }

        public bool IsDefault { get; set; }

        public PamCheckInActionInfo CheckInAction { get; set; }

        public PamHeartbeatInfo Heartbeat { get; set; }

        public PamPasswordResetInfo PasswordReset { get; set; }

        public PamPasswordTemplateInfo PasswordTemplate { get; set; }

        public PamPropagationInfo Propagation { get; set; }
    }
}
