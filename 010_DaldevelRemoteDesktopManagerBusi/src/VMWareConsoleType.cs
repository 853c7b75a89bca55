namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The console that opens a VMware virtual machine.
    /// </summary>
    public enum VMWareConsoleType
    {
        Default,
        VMRC,
        Fusion,
        Web
    }
}
