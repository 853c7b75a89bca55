using Foundation;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The error that an AppleScript reported: its message.
    /// </summary>
    public class AppleScriptError(NSDictionary error)
    {
        public string Message => error.ObjectForKey(FoundationConstants.NSAppleScriptErrorMessage)?.ToString();
    }
}
