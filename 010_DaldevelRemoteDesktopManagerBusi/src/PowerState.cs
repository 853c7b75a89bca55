namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The power state an Intel AMT machine is asked to take: the CIM power states (on, off, reset) and, past them,
    /// on or reset starting from the BIOS, a floppy, a CD or the network (PXE).
    /// </summary>
    public enum PowerState
    {
        PowerOn = 2,
        PowerOff = 8,
        Reset = 10,
        PowerToBios = 100,
        ResetToBios,
        PowerToFloppy,
        ResetToFloppy,
        PowerToCdRom,
        ResetToCdRom,
        PowerToPxe,
        ResetToPxe
    }
}
