/*
 * Copies a .NET string into unmanaged memory as null-terminated UTF-8 for native calls. The
 * instance owns that block until Dispose frees it, so it fits a using block around the native
 * call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class Utf8StringContainer : IDisposable
    {
        public Utf8StringContainer(string str)
        {
            if (str == null)
            {
                Handle = IntPtr.Zero;
                return;
            }

            var encodedString = Encoding.UTF8.GetBytes(str);
            // One extra byte holds the terminator: "abc" takes 3 bytes plus 1, and "é" takes 2
            // bytes plus 1.
            Handle = Marshal.AllocHGlobal(encodedString.Length + 1);
            Marshal.Copy(encodedString, 0, Handle, encodedString.Length);
            Marshal.WriteByte(Handle + encodedString.Length, 0);
        }

        public IntPtr Handle { get; protected set; }

        public static implicit operator IntPtr(Utf8StringContainer container)
        {
            if (container == null)
            {
                return IntPtr.Zero;
            }
            return container.Handle;
        }

        /// <summary>
        /// Each conversion allocates a new block, and the receiver must dispose it.
        /// </summary>
        public static implicit operator Utf8StringContainer(string str)
        {
            return new Utf8StringContainer(str);
        }

        public virtual void Dispose()
        {
            if (Handle != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(Handle);
                // Resetting to zero makes a second Dispose do nothing instead of freeing the block
                // twice.
                Handle = IntPtr.Zero;
            }
        }
    }
}
