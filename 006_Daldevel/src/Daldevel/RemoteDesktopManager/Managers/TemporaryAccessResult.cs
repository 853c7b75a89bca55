namespace Daldevel.RemoteDesktopManager.Managers
{
    public enum TemporaryAccessResult
    {
        Success,
        Denied
    }
}
