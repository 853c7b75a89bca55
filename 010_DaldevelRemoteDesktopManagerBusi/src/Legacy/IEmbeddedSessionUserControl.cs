namespace Daldevel.RemoteDesktopManager.Business.Legacy
{
    /// <summary>
    /// The frame in which an add-on shows its session inside the app.
    /// </summary>
    public interface IEmbeddedSessionUserControl
    {
    }
}
