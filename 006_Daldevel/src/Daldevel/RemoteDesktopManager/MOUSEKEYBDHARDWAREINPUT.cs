/*
 * Explicit-layout union: the mouse, keyboard and hardware views all start at offset zero, so
 * writing one overwrites the bytes the others read.
 */
using System.Runtime.InteropServices;

namespace Daldevel.RemoteDesktopManager;

[StructLayout(LayoutKind.Explicit)]
public struct MOUSEKEYBDHARDWAREINPUT
{
    [FieldOffset(0)]
    public MOUSEINPUT Mouse;

    [FieldOffset(0)]
    public KEYBDINPUT Keyboard;

    [FieldOffset(0)]
    public HARDWAREINPUT Hardware;
}
