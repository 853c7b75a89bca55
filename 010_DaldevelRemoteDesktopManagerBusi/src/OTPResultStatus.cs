namespace Daldevel.RemoteDesktopManager.Business
{
    public enum OTPResultStatus
    {
        Success,
        InvalidKey
    }
}
