namespace Daldevel.RemoteConnections;

/// <summary>
/// A block of memory that holds the session's frames (width × height × 4 bytes).
/// </summary>
public interface IMemoryBuffer : IDisposable
{
    nint Handle { get; }
}

/// <summary>
/// A frame buffer whose memory is a GPU surface.
/// </summary>
public interface ISurfaceBackedMemoryBuffer
{
}
