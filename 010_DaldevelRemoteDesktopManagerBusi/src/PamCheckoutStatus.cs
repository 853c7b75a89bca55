namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where a checkout of a privileged account stands.
    /// </summary>
    public enum PamCheckoutStatus
    {
        Pending,
        Allowed,
        Denied,
        CheckedIn
    }
}
