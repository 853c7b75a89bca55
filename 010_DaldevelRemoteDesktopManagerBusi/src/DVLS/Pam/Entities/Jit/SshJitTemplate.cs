namespace Daldevel.RemoteDesktopManager.Business.DVLS.Pam.Entities.Jit
{
    /// <summary>
    /// A template of just-in-time SSH access.
    /// </summary>
    public class SshJitTemplate
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public bool IsDefault { get; set; }
    }
}
