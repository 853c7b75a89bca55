/*
 * Wraps a POSIX shared memory object mapped into this process, either as the creator that makes,
 * sizes and maps it read-write, or as a reader that maps an existing one read-only. Both factories
 * return null instead of throwing when the size is non-positive or an open, resize or map step
 * fails. Dispose unmaps the region and, only for the creating side, removes the name.
 */
using System;
using Foundation;

namespace Daldevel.RemoteConnections {
    public class SharedMemoryBuffer : IMemoryBuffer {
        /// <summary>
        /// Open flags for shm_open, combined bitwise; O_CREAT together with O_EXCL makes creation
        /// fail when the name already exists.
        /// </summary>
        private const int O_RDONLY = 0x00000000; ///* open for reading only */
        private const int O_RDWR = 0x00000002; ///* open for reading and writing */
        private const int O_CREAT = 0x00000200; //* create if nonexistant */
        private const int O_EXCL = 0x00000800; ///* error if already exists */

        /// <summary>
        /// Set only by NewInstanceCreate, so only the creating side removes the shared memory name
        /// in Dispose.
        /// </summary>
        private bool unlink;

        private SharedMemoryBuffer() {
            Lock = new object();
        }

        public nint Handle { get; private set; }

        public object Lock { get; private set; }

        public string Name { get; private set; }
        public int Size { get; private set; }
        public bool SurfaceBacked => false;

        public static IMemoryBuffer NewInstanceCreate(string name, int size) {
            if (size <= 0) {
                return null;
            }

            var instance = new SharedMemoryBuffer {
                Size = size,
                unlink = true,
                Name = $"/{name}"
            };

            // The leading slash added to Name forms the POSIX shared memory name; the mode string
            // "600" parsed in base 8 gives the owner read and write access only.
            var fd = Daldevel.Posix.SystemCall.shm_open(instance.Name, O_CREAT | O_EXCL | O_RDWR, Convert.ToUInt16("600", 8));

            if (fd < 0) {
                return null;
            }

            // A newly created object has length zero, so it must be resized to size bytes before
            // mapping; on failure the name is removed so a later create with the same name can
            // succeed.
            if (Daldevel.Posix.SystemCall.ftruncate(fd, size) != 0) {
                Daldevel.Posix.SystemCall.shm_unlink(instance.Name);
                return null;
            }

            instance.Handle = Daldevel.Posix.SystemCall.mmap(nint.Zero, (nuint) size, Daldevel.Posix.MmapProts.PROT_READ | Daldevel.Posix.MmapProts.PROT_WRITE, Daldevel.Posix.MmapFlags.MAP_SHARED, fd, 0);

            if (instance.Handle == -1) {
                Daldevel.Posix.SystemCall.shm_unlink(instance.Name);
                return null;
            }

            Daldevel.Posix.SystemCall.close(fd);

            return instance;
        }

        public static IMemoryBuffer NewInstanceRead(string name, int size) {
            if (size <= 0) {
                return null;
            }

            var instance = new SharedMemoryBuffer {
                Size = size,
                Name = $"/{name}"
            };

            var fd = Daldevel.Posix.SystemCall.shm_open(instance.Name, O_RDONLY, 0);

            if (fd < 0) {
                return null;
            }

            instance.Handle = Daldevel.Posix.SystemCall.mmap(nint.Zero, (nuint) size, Daldevel.Posix.MmapProts.PROT_READ, Daldevel.Posix.MmapFlags.MAP_SHARED, fd, 0);

            if (instance.Handle == -1) {
                return null;
            }

            Daldevel.Posix.SystemCall.close(fd);

            return instance;
        }

        public void Dispose() {
            if (Handle != nint.Zero) {
                Daldevel.Posix.SystemCall.munmap(Handle, (nuint) Size);
                Size = 0;
            }

            if (unlink) {
                Daldevel.Posix.SystemCall.shm_unlink(Name);
            }
        }
    }
}
