namespace Daldevel.RemoteConnections;

/// <summary>
/// A pointer image the server sent: the engine's data and the shared copy the app reads.
/// </summary>
public class RDPCursor
{
    public IMemoryBuffer buffer;
    public long data;
}
