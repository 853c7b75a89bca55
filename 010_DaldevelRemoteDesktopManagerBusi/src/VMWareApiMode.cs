namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The API a VMware synchronizer reads the vCenter through.
    /// </summary>
    public enum VMWareApiMode
    {
        Soap,
        Rest
    }
}
