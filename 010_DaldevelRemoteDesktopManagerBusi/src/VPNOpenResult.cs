using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What an add-on reports after opening its VPN: whether it opened, its name, the program and profile that hold it.
    /// </summary>
    public class VPNOpenResult(bool opened, string name, Process process = null, string profileName = null)
    {
        public bool Opened => opened;

        public string Name => name;

        public Process Process => process;

        public string ProfileName => profileName;
    }
}
