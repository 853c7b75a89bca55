namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where the macro typed once connected is kept: in the entry, or in a macro entry it names.
    /// </summary>
    public enum AfterConnectionMacroMode
    {
        Embedded,
        Reference
    }
}
