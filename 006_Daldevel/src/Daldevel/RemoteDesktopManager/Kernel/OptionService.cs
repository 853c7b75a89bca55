using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The user's options as the services read them.
    /// </summary>
    public static class OptionService
    {
        public static bool DisableAppleScript => OptionManager.Options.DisableAppleScript;
    }
}
