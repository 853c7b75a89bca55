using System.Linq;
using Client;
using CoreGraphics;

namespace Daldevel.RemoteDesktopManager;

/// <summary>
/// The macOS dispatcher of the keyboard INPUT records: each one is posted to the focused application as a Quartz keyboard
/// event, for its key code or its Unicode character, carrying as its flags the modifier keys held down so far.
/// </summary>
public class MacInputMessageDispatcher : IInputMessageDispatcher
{
    private readonly CGEventSource source = new CGEventSource((CGEventSourceStateID)QuartzConstants.EventSourceStates.kCGEventSourceStateHIDSystemState);

    private CGEventFlags modifiers;

    public uint DispatchInput(INPUT[] inputs)
    {
        uint posted = 0;
        foreach (var keyboard in inputs.Where(i => i.Type == BaseKeyboardSimulator.INPUT_KEYBOARD).Select(i => i.Data.Keyboard))
        {
            bool keyDown = (keyboard.Flags & BaseKeyboardSimulator.KEYEVENTF_KEYUP) == 0;
            var keyEvent = new CGEvent(source, keyboard.IsKeyCode ? keyboard.KeyCode : (ushort)0, keyDown);
            if (keyboard.IsKeyCode)
                modifiers = keyDown ? modifiers | Modifier(keyboard.KeyCode) : modifiers & ~Modifier(keyboard.KeyCode);
            else
                keyEvent.SetUnicodeString(((char)keyboard.Scan).ToString());
            keyEvent.Flags = modifiers;
            CGEvent.Post(keyEvent, CGEventTapLocation.HID);
            posted++;
        }

        return posted;
    }

    private static CGEventFlags Modifier(ushort keyCode) => (VirtualKeyCode)keyCode switch
    {
        VirtualKeyCode.SHIFT or VirtualKeyCode.RSHIFT => CGEventFlags.Shift,
        VirtualKeyCode.CONTROL or VirtualKeyCode.RCONTROL => CGEventFlags.Control,
        VirtualKeyCode.MENU => CGEventFlags.Alternate,
        VirtualKeyCode.LWIN => CGEventFlags.Command,
        _ => 0,
    };
}
