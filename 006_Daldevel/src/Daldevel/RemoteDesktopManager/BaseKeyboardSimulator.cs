using System.Collections.Generic;
using System.Linq;

namespace Daldevel.RemoteDesktopManager;

/// <summary>
/// Types keys and text: each key goes down and up as a keyboard INPUT record (a key code, or a character for text),
/// handed to the platform's dispatcher, which posts them to the focused window.
/// </summary>
public class BaseKeyboardSimulator
{
    public const uint INPUT_KEYBOARD = 1;

    public const uint KEYEVENTF_KEYUP = 0x0002;

    public const uint KEYEVENTF_UNICODE = 0x0004;

    private readonly IInputMessageDispatcher dispatcher;

    public BaseKeyboardSimulator(IInputMessageDispatcher dispatcher)
    {
        this.dispatcher = dispatcher;
    }

    public void KeyDown(VirtualKeyCode keyCode)
    {
        Dispatch(KeyInput(keyCode, false));
    }

    public void KeyUp(VirtualKeyCode keyCode)
    {
        Dispatch(KeyInput(keyCode, true));
    }

    public void KeyPress(VirtualKeyCode keyCode)
    {
        Dispatch(KeyInput(keyCode, false), KeyInput(keyCode, true));
    }

    /// <summary>
    /// The modifiers go down in order, the key is pressed, and the modifiers go up in reverse order.
    /// </summary>
    public void ModifiedKeyStroke(IEnumerable<VirtualKeyCode> modifierKeyCodes, VirtualKeyCode keyCode)
    {
        var modifiers = modifierKeyCodes.ToArray();
        Dispatch(modifiers.Select(m => KeyInput(m, false))
                          .Concat(new[] { KeyInput(keyCode, false), KeyInput(keyCode, true) })
                          .Concat(modifiers.Reverse().Select(m => KeyInput(m, true)))
                          .ToArray());
    }

    public void SimulateTextEntry(string text)
    {
        Dispatch(text.SelectMany(c => new[] { CharacterInput(c, false), CharacterInput(c, true) }).ToArray());
    }

    private static INPUT KeyInput(VirtualKeyCode keyCode, bool up)
    {
        return new INPUT { Type = INPUT_KEYBOARD, Data = { Keyboard = new KEYBDINPUT { IsKeyCode = true, KeyCode = (ushort)keyCode, Flags = up ? KEYEVENTF_KEYUP : 0 } } };
    }

    private static INPUT CharacterInput(char character, bool up)
    {
        return new INPUT { Type = INPUT_KEYBOARD, Data = { Keyboard = new KEYBDINPUT { Scan = character, Flags = KEYEVENTF_UNICODE | (up ? KEYEVENTF_KEYUP : 0) } } };
    }

    private void Dispatch(params INPUT[] inputs)
    {
        if (inputs.Length > 0)
            dispatcher.DispatchInput(inputs);
    }
}
