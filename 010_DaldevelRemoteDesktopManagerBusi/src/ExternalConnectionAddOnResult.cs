using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The outside program that an add-on started for a session (none when the system opened a link for it).
    /// </summary>
    public class ExternalConnectionAddOnResult(Process process)
    {
        public Process Process => process;
    }
}
