/*
 * Sequential-layout struct for a hardware input message: a 32-bit message plus two 16-bit
 * parameters.
 */
using System.Runtime.InteropServices;

namespace Daldevel.RemoteDesktopManager;

[StructLayout(LayoutKind.Sequential)]
public struct HARDWAREINPUT
{
    public uint Msg;
    public ushort ParamL;
    public ushort ParamH;
}
