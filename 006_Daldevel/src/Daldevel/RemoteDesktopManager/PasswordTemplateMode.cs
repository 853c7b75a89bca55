namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Which password template makes new PAM passwords.
    /// </summary>
    public enum PasswordTemplateMode
    {
        Default,
        Custom
    }
}
