namespace Daldevel.RemoteDesktopManager.Forms
{
    /// <summary>
    /// A window of the app that a session opens in (none without a window).
    /// </summary>
    public interface IForm
    {
    }
}
