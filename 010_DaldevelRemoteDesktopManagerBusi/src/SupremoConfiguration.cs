namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a Supremo session.
    /// </summary>
    public class SupremoConfiguration : BaseAddOnConfiguration<SupremoConfiguration>
    {
        public string Password { get; set; }

        public string SessionNumber { get; set; }
    }
}
