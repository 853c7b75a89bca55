namespace Daldevel.Licensing.Enums
{
    /// <summary>
    /// The platform that the application runs on.
    /// </summary>
    public enum ApplicationPlatform
    {
        MacintoshDesktop,
    }
}
