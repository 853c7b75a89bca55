/*
 * Sequential-layout struct for a keyboard event: an IsKeyCode flag, key code, scan code, flags,
 * time and an extra-info pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Daldevel.RemoteDesktopManager;

[StructLayout(LayoutKind.Sequential)]
public struct KEYBDINPUT
{
    public bool IsKeyCode;
    public ushort KeyCode;

    public ushort Scan;
    public uint Flags;
    public uint Time;
    public IntPtr ExtraInfo;
}
