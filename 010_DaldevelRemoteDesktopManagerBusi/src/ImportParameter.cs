namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The caller's choices for an import of an RDM file.
    /// </summary>
    public class ImportParameter
    {
    }
}
