using Daldevel.NetworkManagement.LDAP;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.AvaloniaUI.Helpers
{
    public static class ActiveDirectoryHelper
    {
        /// <summary>
        /// Tells the user why the directory refused or did not answer.
        /// </summary>
        public static void ShowLDAPErrorMessage(LDAPResult result)
        {
            UIService.ShowErrorMessage("LDAP error " + result.ResultCode + ": " + result.Message);
        }
    }
}
