using System.Runtime.InteropServices;

namespace Daldevel.Posix;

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
    [DllImport("libc", SetLastError = true)]
    public static extern int shm_open(string name, int oflag, uint mode);

    [DllImport("libc", SetLastError = true)]
    public static extern int shm_unlink(string name);

    [DllImport("libc", SetLastError = true)]
    public static extern int ftruncate(int fd, long length);

    [DllImport("libc", SetLastError = true)]
    public static extern nint mmap(nint addr, nuint length, MmapProts prot, MmapFlags flags, int fd, long offset);

    [DllImport("libc", SetLastError = true)]
    public static extern int munmap(nint addr, nuint length);

    [DllImport("libc", SetLastError = true)]
    public static extern int close(int fd);
}
