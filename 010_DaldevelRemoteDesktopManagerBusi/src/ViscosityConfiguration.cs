namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a Viscosity VPN: the name of its connection in Viscosity.
    /// </summary>
    public class ViscosityConfiguration : BaseAddOnConfiguration<ViscosityConfiguration>
    {
        public string ConnectionName { get; set; }
    }
}
