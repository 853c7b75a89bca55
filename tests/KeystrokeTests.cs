using System.Windows.Forms;
using AppKit;
using CoreGraphics;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // [J] keystrokes: macros typed into the focused window or a terminal, through the keyboard-input records.
    [Collection("App state")]
    public class KeystrokeTests
    {
        class Recorder : IInputMessageDispatcher
        {
            public readonly List<INPUT> Inputs = new List<INPUT>();

            public uint DispatchInput(INPUT[] inputs)
            {
                lock (Inputs)
                    Inputs.AddRange(inputs);
                return (uint)inputs.Length;
            }
        }

        static readonly Recorder recorder = new Recorder();

        static KeystrokeTests() => ServiceContainer.Register(typeof(BaseKeyboardSimulator), new BaseKeyboardSimulator(recorder));

        // What was typed: text as its characters, keys as <code>, a key held down as <code+ and let go as >code.
        static string Typed()
        {
            lock (recorder.Inputs)
            {
                var typed = string.Concat(recorder.Inputs.Select(i => i.Data.Keyboard).Select(k => !k.IsKeyCode
                    ? ((k.Flags & BaseKeyboardSimulator.KEYEVENTF_KEYUP) == 0 ? ((char)k.Scan).ToString() : "")
                    : ((k.Flags & BaseKeyboardSimulator.KEYEVENTF_KEYUP) == 0 ? $"<{k.KeyCode:X}+" : $">{k.KeyCode:X}")));
                recorder.Inputs.Clear();
                return typed.Replace("<24+>24", "<ENTER>").Replace("<30+>30", "<TAB>");
            }
        }

        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(50);
        }

        [Fact]
        public void AMacroWithSpecialKeysIsTypedWithTheEntrysCredentials()
        {
            var connection = new Connection { HostUserName = "alice", HostPassword = "s3+cret" };

            SendKeyManager.SendInternal(null, "$USERNAME${TAB}$PASSWORD${ENTER}{CTRL}v{DELAY:10}{F5}", 0, 0, connection, includePassword: true);
            WaitFor(() => SendKeys.Sent.Contains("{F5}"));

            // '+' ends a command (a modifier in the WinForms syntax); this macro sender types it as text
            Assert.Equal("alice<TAB>s3+cret<ENTER><3B+<9+>9>3B", Typed());
            Assert.Contains("{F5}", SendKeys.Sent);

            SendKeyManager.SendInternal(null, "$PASSWORD$.", 0, 0, connection, includePassword: false);
            WaitFor(() => recorder.Inputs.Count >= 22);
            Assert.Equal("$PASSWORD$.", Typed());
        }

        [Fact]
        public void WithoutAccessibilityPermissionNothingIsTyped()
        {
            new SendKeyService().Send(null, "secret", 0, 0, null, false);
            Thread.Sleep(200);

            Assert.Equal("", Typed());
        }

        [Fact]
        public void AMacroGoesToTheEntrysOpenTerminalLineByLine()
        {
            var connection = new Connection { ConnectionType = ConnectionType.DaldevelSshTerminal, HostUserName = "alice" };
            var terminal = new StringWriter();
            DaldevelTerminalManager.OpenTerminals[connection.ID] = terminal;

            new SendKeyService().SendToTerminal(null, [new TerminalMacro { Macro = "cd ~$USERNAME$" }, new TerminalMacro { Macro = "ls" }], 0, connection, false);
            SendKeyManager.SendInternal(null, "exit", 0, 0, connection);

            Assert.Equal("cd ~alice\rls\rexit\r", terminal.ToString());
            Assert.Equal("", Typed());
        }

        [Fact]
        public void TheClipboardIsTypedAsText()
        {
            NSPasteboard.GeneralPasteboard.SetStringForType("pasted text", NSPasteboard.NSPasteboardTypeString);

            SendKeyManager.SendClipboard();

            Assert.Equal("pasted text", Typed());
        }

        [Fact]
        public void AWindowTagBringsThatWindowToTheFront()
        {
            var editor = new CGWindow { Title = "Editor - notes.txt", OnScreen = true };
            var terminal = new CGWindow { Title = "Terminal", OnScreen = true };
            CGWindowList.Add(terminal);
            CGWindowList.Add(editor);

            SendKeyManager.Send("{WINDOW:Editor}x", 0);
            WaitFor(() => recorder.Inputs.Count >= 2);

            Assert.Same(editor, CGWindowList.Windows[0]);
            Assert.Equal("x", Typed());
            Assert.True(SendKeyManager.SendFocusPreviousWindows());
            Assert.Same(terminal, CGWindowList.Windows[0]);
        }
    }
}
