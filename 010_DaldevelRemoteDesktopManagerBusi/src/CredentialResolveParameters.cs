namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the credentials of an entry are resolved for.
    /// </summary>
    public class CredentialResolveParameters
    {
        public CredentialResolveParameters(Connection connection)
        {
            this.Connection = connection;
        }

        public Connection Connection { get; }

        public CredentialRepositoryDestination Destination { get; set; }
    }
}
