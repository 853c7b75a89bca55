/*
 * Lets a Jamf API client write debug messages through its host.
 */
namespace Daldevel.RemoteDesktopManager.Business.Jamf
{
    public interface IJamfApiClientExecutionContext
    {
        void LogDebug(string message);
    }
}
