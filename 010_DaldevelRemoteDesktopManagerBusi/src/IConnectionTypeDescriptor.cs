namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the app knows of one kind of entry: its identity, whether this build supports it, the applications it starts.
    /// </summary>
    public interface IConnectionTypeDescriptor
    {
        InstallationPathInfo[] InstallationPathInfos { get; }

        bool IsDeprecated { get; }

        bool IsSupported { get; }

        string SubType { get; }

        string TypeID { get; }
    }
}
