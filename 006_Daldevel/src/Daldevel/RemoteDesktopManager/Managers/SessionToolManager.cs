using Daldevel.RemoteDesktopManager.Business.Options;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class SessionToolManager
    {
        /// <summary>
        /// The visibility that a session tool has by default; the app defines none for its tools here.
        /// </summary>
        public static OptionGlobalSessionToolVisibility GetDefaultVisibility(string id)
        {
            return OptionGlobalSessionToolVisibility.Undefined;
        }
    }
}
