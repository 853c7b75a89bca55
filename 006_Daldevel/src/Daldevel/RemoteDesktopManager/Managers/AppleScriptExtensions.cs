namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class AppleScriptExtensions
    {
        /// <summary>
        /// The text as it goes between double quotes in an AppleScript: backslashes and quotes escaped.
        /// </summary>
        public static string Escape(this string value)
        {
            return value?.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
