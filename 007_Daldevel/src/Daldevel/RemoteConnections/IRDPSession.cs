namespace Daldevel.RemoteConnections;

/// <summary>
/// An RDP session that the helper program drives.
/// </summary>
public interface IRDPSession
{
}
