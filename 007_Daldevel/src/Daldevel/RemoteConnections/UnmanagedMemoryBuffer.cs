/*
 * Owns a fixed-size block of unmanaged heap memory allocated with AllocHGlobal; NewInstance
 * returns null for a non-positive size.
 */
using System;
using Foundation;
using ObjCRuntime;

namespace Daldevel.RemoteConnections {
    public class UnmanagedMemoryBuffer : IMemoryBuffer {
        private UnmanagedMemoryBuffer() {
            Lock = new object();
        }

        public nint Handle { get; private set; }

        public object Lock { get; private set; }
        public int Size { get; private set; }
        public bool SurfaceBacked => false;

        public static IMemoryBuffer NewInstance(int size) {
            if (size <= 0) {
                return null;
            }

            var instance = new UnmanagedMemoryBuffer {
                Size = size,
                Handle = System.Runtime.InteropServices.Marshal.AllocHGlobal(size)
            };

            if (instance.Handle != nint.Zero) {
                return instance;
            }

            return null;
        }

        /// <summary>
        /// Handle is reset to zero after freeing, so a second Dispose returns early instead of
        /// freeing the block twice.
        /// </summary>
        public void Dispose() {
            if (Handle == nint.Zero) {
                return;
            }

            System.Runtime.InteropServices.Marshal.FreeHGlobal(Handle);
            Handle = nint.Zero;
            Size = 0;
        }
    }
}
