/*
 * Sequential-layout struct for a mouse event: X and Y coordinates, mouse data, flags, time and an
 * extra-info pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Daldevel.RemoteDesktopManager;

[StructLayout(LayoutKind.Sequential)]
public struct MOUSEINPUT
{
    public int X;
    public int Y;

    public uint MouseData;
    public uint Flags;
    public uint Time;
    public IntPtr ExtraInfo;
}
