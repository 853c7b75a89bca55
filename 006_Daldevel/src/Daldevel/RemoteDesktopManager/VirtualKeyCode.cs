namespace Daldevel.RemoteDesktopManager;

/// <summary>
/// The keys that the code names, by their Windows names and with their macOS virtual key codes (Carbon's kVK_ values),
/// the codes that a key event of this machine carries (the macro sender casts the other codes it needs).
/// </summary>
public enum VirtualKeyCode : ushort
{
    RETURN = 0x24,
    TAB = 0x30,
    LWIN = 0x37,
    SHIFT = 0x38,
    MENU = 0x3A,
    CONTROL = 0x3B,
    RSHIFT = 0x3C,
    RCONTROL = 0x3E,
    NUMLOCK = 0x47,
    KANA = 0x68,
    SCROLL = 0x6B,
}
