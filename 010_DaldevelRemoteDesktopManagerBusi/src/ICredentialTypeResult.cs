namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of credential that the user picked, or the pick cancelled.
    /// </summary>
    public interface ICredentialTypeResult
    {
        bool Canceled { get; }

        CredentialResolverConnectionType CredentialType { get; }

        string ConnectionSubType { get; }
    }
}
