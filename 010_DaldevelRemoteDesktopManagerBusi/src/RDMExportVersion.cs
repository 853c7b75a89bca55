namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The version of the RDM file format that an export writes.
    /// </summary>
    public enum RDMExportVersion
    {
        V9 = 9
    }
}
