namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// How often a PAM password is reset.
    /// </summary>
    public enum PamResetPasswordFrequencyUnit
    {
        Hours,
        Days,
        Weeks,
        Months
    }
}
