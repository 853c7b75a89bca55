namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// A session shown in the app's window.
    /// </summary>
    public interface IEmbeddedView
    {
        bool Connected { get; }

        bool IsRDP { get; }
    }
}
