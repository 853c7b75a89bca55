namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a NoMachine session: its profile (a .nxs file, or the profile's data kept in the entry) and the
    /// user it logs in as.
    /// </summary>
    public class NoMachineConfiguration : BaseAddOnConfiguration<NoMachineConfiguration>
    {
        public string Password { get; set; }

        public string Profile { get; set; }

        public byte[] ProfileData { get; set; }

        public string Username { get; set; }
    }
}
