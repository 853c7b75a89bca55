using System.Runtime.InteropServices;

namespace Daldevel.Posix;

/// <summary>
/// These values are passed to mmap unchanged, so they must stay the C library's own bits (PROT_READ
/// 1, PROT_WRITE 2).
/// </summary>
[Flags]
public enum MmapProts
{
    PROT_READ = 1,
    PROT_WRITE = 2,
}

[Flags]
public enum MmapFlags
{
    MAP_SHARED = 1,
}

/// <summary>
/// POSIX shared memory calls of the C library (shm_open, ftruncate, mmap, ...).
/// </summary>
public static class SystemCall
{
    /// <summary>
    /// This import takes the open flags as this system's C library reads them. Callers go through
    /// shm_open below, which converts macOS values first.
    /// </summary>
    [DllImport("libc", EntryPoint = "shm_open", SetLastError = true)]
    private static extern int shm_open_libc(string name, int oflag, uint mode);

    /// <summary>
    /// shm_open with macOS's open flags, as the app passes them (O_CREAT 0x200, O_EXCL 0x800): on another system, given
    /// as its C library's own (Linux: 0x40, 0x80).
    /// </summary>
    public static int shm_open(string name, int oflag, uint mode) => shm_open_libc(name, OperatingSystem.IsMacOS() ? oflag
        : (oflag & 3) | ((oflag & 0x200) != 0 ? 0x40 : 0) | ((oflag & 0x800) != 0 ? 0x80 : 0), mode);

    [DllImport("libc", SetLastError = true)]
    public static extern int shm_unlink(string name);

    /// <summary>
    /// A shared memory object made by shm_open has size zero until ftruncate gives it one.
    /// </summary>
    [DllImport("libc", SetLastError = true)]
    public static extern int ftruncate(int fd, long length);

    /// <summary>
    /// On error mmap returns MAP_FAILED (-1), not zero. SetLastError keeps errno for the caller.
    /// </summary>
    [DllImport("libc", SetLastError = true)]
    public static extern nint mmap(nint addr, nuint length, MmapProts prot, MmapFlags flags, int fd, long offset);

    [DllImport("libc", SetLastError = true)]
    public static extern int munmap(nint addr, nuint length);

    [DllImport("libc", SetLastError = true)]
    public static extern int close(int fd);
}
