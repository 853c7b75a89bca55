/*
 * One input record: a numeric type code plus the overlapping mouse, keyboard or hardware data.
 */
namespace Daldevel.RemoteDesktopManager;

public struct INPUT
{
    public uint Type;

    public MOUSEKEYBDHARDWAREINPUT Data;
}
