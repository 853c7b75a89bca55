namespace Daldevel.Protocols
{
    /// <summary>
    /// An SSH server that a session goes through to reach its host.
    /// </summary>
    public class SSHGateway
    {
    }
}
