/*
 * Holds pixel memory in an IOSurface, either created here with given dimensions or looked up by
 * its surface id, and copies raw image rows into it. Handle, Size and Stride are read from the
 * surface each time and are zero when there is none. Both copy methods lock the surface for
 * writing around the copy and unlock it in a finally block. Dispose releases the surface according
 * to whether this instance created it.
 */
using System;
using CoreFoundation;
using Foundation;
using IOSurface;
using ObjCRuntime;

namespace Daldevel.RemoteConnections {
    public class UnifiedMemoryBuffer : IMemoryBuffer, ISurfaceBackedMemoryBuffer {
        /// <summary>
        /// Pixel format code stored under kIOSurfacePixelFormat when a surface is created.
        /// </summary>
        private const int BGRA32 = 1111970369;

        /// <summary>
        /// True only for surfaces made by Create; Dispose uses it to decide whether an extra
        /// release is needed.
        /// </summary>
        private bool owner;
        private bool global;

        private IOSurface.IOSurface surface;

        public nint Handle => surface?.BaseAddress ?? 0;
        public object Lock { get; } = new();
        public int Size => (int) (surface?.AllocationSize ?? 0);
        public int Stride => (int) (surface?.BytesPerRow ?? 0);
        public bool SurfaceBacked => true;
        public IOSurface.IOSurface Surface => surface;
        public uint SurfaceId => IOSurfaceHelper.GetSurfaceId((nint) (surface?.Handle ?? NativeHandle.Zero));

        private UnifiedMemoryBuffer() { }

        public static UnifiedMemoryBuffer Lookup(uint csid) {
            var surface = IOSurfaceHelper.LookupSurface(csid);

            // If no surface has that id, a buffer is still returned, with a null surface, so
            // Handle, Size and Stride read as zero.
            return new UnifiedMemoryBuffer { global = surface is not null, owner = false, surface = surface };
        }

        public static UnifiedMemoryBuffer Create(int width, int height, int bytesPerElement, bool global = false) {
            var options = new IOSurfaceOptions(NSDictionary.FromObjectsAndKeys(new NSObject[] {
                NSNumber.FromInt32(width), NSNumber.FromInt32(height), NSNumber.FromInt32(bytesPerElement),
                NSNumber.FromInt32(BGRA32), NSNumber.FromBoolean(global)
            }, new NSObject[] {
                IOSurfaceHelper.kIOSurfaceWidth, IOSurfaceHelper.kIOSurfaceHeight,
                IOSurfaceHelper.kIOSurfaceBytesPerElement, IOSurfaceHelper.kIOSurfacePixelFormat,
                IOSurfaceHelper.kIOSurfaceIsGlobal
            }));

            var surface = new IOSurface.IOSurface(options);

            return new UnifiedMemoryBuffer { global = global, owner = true, surface = surface };
        }

        public unsafe void CopyRegionTo(nint source, int x, int y, int width, int height, int sourceWidth, int sourceHeight, int sourceBpp) {
            nint sourceOffset = source;
            nint destinationOffset = Handle;

            // Start at row y in both buffers: source rows are packed at sourceWidth * sourceBpp
            // bytes each, while surface rows are BytesPerRow apart.
            sourceOffset = nint.Add(sourceOffset, sourceWidth * y * sourceBpp);
            destinationOffset = nint.Add(destinationOffset, (int) Surface.BytesPerRow * y);

            try {
                LockSurface(false);

                for (var yy = 0; yy < height; yy++) {
                    // Each row steps right by x, copies width pixels, then moves to the start of
                    // the next row. With sourceWidth 100, sourceBpp 4 and x 10, the source pointer
                    // moves +40, copies, then moves +360, ending 400 bytes further on. The copy
                    // length uses sourceBpp, so it assumes the surface's bytes per element match.
                    sourceOffset = nint.Add(sourceOffset, x * sourceBpp);
                    destinationOffset = nint.Add(destinationOffset, x * (int) surface.BytesPerElement);

                    System.Buffer.MemoryCopy(sourceOffset.ToPointer(), destinationOffset.ToPointer(), width * sourceBpp, width * sourceBpp);

                    sourceOffset = nint.Add(sourceOffset, (sourceWidth - x) * sourceBpp);
                    destinationOffset = nint.Add(destinationOffset, (int) Surface.BytesPerRow - x * (int) surface.BytesPerElement);
                }
            } finally {
                UnlockSurface(false);
            }
        }

        public unsafe void CopyTo(nint source, int sourceWidth, int sourceHeight) {
            if (sourceWidth > surface?.Width || sourceHeight > surface?.Height) {
                throw new Exception();
            }

            // Source rows are taken as tightly packed 4-byte pixels, while destination rows
            // advance by BytesPerRow, which can be wider than the visible row.
            var stride = sourceWidth * 4;
            var bytesPerLine = (int) Surface.BytesPerRow;

            try {
                LockSurface(false);

                var src = source;
                var dest = Handle;

                for (var i = 0; i < sourceHeight; i++) {
                    System.Buffer.MemoryCopy(src.ToPointer(), dest.ToPointer(), stride, stride);
                    src = nint.Add(src, stride);
                    dest = nint.Add(dest, bytesPerLine);
                }
            } finally {
                UnlockSurface(false);
            }
        }

        public void Dispose() {
            // https://developer.apple.com/library/content/documentation/CoreFoundation/Conceptual/CFMemoryMgmt/Concepts/Ownership.html
            if (!owner && surface is not null) {
                CoreFoundation.CFRelease((nint) Surface.Handle);
            }

            surface?.Dispose();
            surface = null;
        }

        public void LockSurface(bool readOnly) {
            surface?.Lock(readOnly ? IOSurfaceLockOptions.ReadOnly : 0);
        }

        public void UnlockSurface(bool readOnly) {
            surface?.Unlock(readOnly ? IOSurfaceLockOptions.ReadOnly : 0);
        }

        private void DecrementUseCount() {
            surface?.DecrementUseCount();
        }

        private void IncrementUseCount() {
            surface?.IncrementUseCount();
        }

        private bool IsInUse() {
            return surface?.InUse ?? false;
        }
    }
}
