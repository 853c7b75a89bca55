namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The layout of the main window that the user changed; it holds no change yet, so it is at its default.
    /// </summary>
    public class OptionUILayout
    {
        public bool IsDefault()
        {
            return true;
        }
    }
}
