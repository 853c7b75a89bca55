namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The editor of a VPN add-on's settings; the app shows none here, so its add-ons create none.
    /// </summary>
    public interface IVPNEditorUserControl
    {
    }
}
