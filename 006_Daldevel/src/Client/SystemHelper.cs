namespace Client;

/// <summary>
/// The version of the operating system, and the macOS releases whose behaviour the app follows.
/// </summary>
public static class SystemHelper
{
    public static readonly Version MacOSCatalina = new Version(10, 15);

    public static readonly Version MacOSSonoma = new Version(14, 0);

    public static Version GetOSXVersion()
    {
        return Environment.OSVersion.Version;
    }
}
