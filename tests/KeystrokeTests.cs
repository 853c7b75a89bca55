/*
 * Drives the macro senders and checks what reaches the keyboard. Each keystroke posted as a Quartz
 * event is read back through Typed, which renders the events since the last read as text and key
 * codes. Keys handed on in WinForms syntax are checked in SendKeys.Sent instead. The shared read
 * counter means each assertion sees only events posted since the previous Typed call, so a test
 * must call Typed to consume what it caused. Senders that type in the background are awaited with
 * WaitFor, on an event count or on SendKeys.Sent.
 */
using System.Windows.Forms;
using AppKit;
using CoreGraphics;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // Keystrokes: macros typed into the focused window or a terminal, through the keyboard-input records.
    [Collection("App state")]
    public class KeystrokeTests
    {
        // The app's start registers its keyboard: the macOS dispatcher posts the keys as Quartz events. Its main-thread
        // tool is taken back: the other tests run their main-thread work at once.
        static KeystrokeTests()
        {
            ServiceInitializer.Initialize();
            ThreadManager.RegisterTool(null);
        }

        /// <summary>
        /// Count of posted events already rendered by Typed. It is shared by every test in the
        /// class, so each test reads only the events past it.
        /// </summary>
        static int read;

        /// <summary>
        /// Events posted but not yet read. A key typed as text gives two of them, its down and its
        /// up.
        /// </summary>
        static int Unread => CGEvent.Posted.Length - read;

        // What was typed since: text as its characters, keys as <code>, a key held down as <code+ and let go as >code.
        static string Typed()
        {
            // One snapshot is taken so that the count stored in read matches exactly the events
            // rendered, even if more are posted meanwhile.
            var posted = CGEvent.Posted;
            var typed = string.Concat(posted.Skip(read).Select(e => e.GetUnicodeString() != ""
                ? (e.KeyDown ? e.GetUnicodeString() : "")
                : (e.KeyDown ? $"<{e.VirtualKey:X}+" : $">{e.VirtualKey:X}")));
            read = posted.Length;
            // Return and Tab pressed alone collapse to names: key 0x24 down then up becomes
            // <ENTER>, and 0x30 down then up becomes <TAB>. A key held around another, as 3B
            // around 9, stays in code form.
            return typed.Replace("<24+>24", "<ENTER>").Replace("<30+>30", "<TAB>");
        }

        static void WaitFor(Func<bool> done)
        {
            // Polls every 50 ms for at most 100 rounds, about five seconds, and returns either
            // way; the assertions that follow report a timeout.
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(50);
        }

        [Fact]
        public void AMacroWithSpecialKeysIsTypedWithTheEntrysCredentials()
        {
            var connection = new Connection { HostUserName = "alice", HostPassword = "s3+cret" };

            SendKeyManager.SendInternal(null, "$USERNAME${TAB}$PASSWORD${ENTER}{CTRL}v{DELAY:10}{F5}", 0, 0, connection, includePassword: true);
            // F5 is handed to SendKeys rather than posted, so its arrival there marks the end of
            // the macro. {DELAY:10} leaves no trace in either place.
            WaitFor(() => SendKeys.Sent.Contains("{F5}"));

            // '+' ends a command (a modifier in the WinForms syntax); this macro sender types it as text
            Assert.Equal("alice<TAB>s3+cret<ENTER><3B+<9+>9>3B", Typed());
            Assert.Contains("{F5}", SendKeys.Sent);

            SendKeyManager.SendInternal(null, "$PASSWORD$.", 0, 0, connection, includePassword: false);
            // Without includePassword the variable is typed literally: the eleven characters of
            // $PASSWORD$. give 22 events, a down and an up each.
            WaitFor(() => Unread >= 22);
            Assert.Equal("$PASSWORD$.", Typed());

            SendKeyManager.SendInternal(null, "1{+}2", 0, 0, connection);     // a braced character: its key, as SendKeys sends it
            // The 1 and the 2 give four posted events. The braced + is not posted but passed on to
            // SendKeys.
            WaitFor(() => Unread >= 4);
            Assert.Equal("12", Typed());
            Assert.Contains("{+}", SendKeys.Sent);
        }

        [Fact]
        public void AMacroAndAnAfterConnectMacroAreTypedOnceTheUserGrantsAccessibility()
        {
            var engine = EntryTypeTests.Engine();
            var entry = new Connection { HostUserName = "alice", Events = { AfterConnectionTypingMacroEnabled = true, AfterConnectionTypingMacro = "$USERNAME${TAB}{CTRL}v{ENTER}" } };
            var sendKeys = (SendKeyService)ServiceContainer.Resolve<ISendKeyService>();

            // While the process is not trusted for accessibility, Send posts nothing. The sleep
            // gives a background sender time to show that, and Typed moves read past anything it
            // did post.
            Stubs.ApplicationServices.ProcessTrusted = false;
            sendKeys.Send(engine, entry.Events.AfterConnectionTypingMacro, 0, 0, entry, false);
            Thread.Sleep(200);
            Assert.Equal("", Typed());

            Stubs.ApplicationServices.ProcessTrusted = true;
            try
            {
                sendKeys.Send(engine, entry.Events.AfterConnectionTypingMacro, 0, 0, entry, false);
                // alice gives 10 events, Tab 2, Control with v 4 and Enter 2, making 18.
                WaitFor(() => Unread >= 18);
                // Key 9 must carry the Control flag on its down event, not only sit between the 3B
                // events.
                Assert.Equal(CGEventFlags.Control, CGEvent.Posted.Skip(read).Single(e => e.VirtualKey == 9 && e.KeyDown).Flags);
                Assert.Equal("alice<TAB><3B+<9+>9>3B<ENTER>", Typed());

                // With the after-connect macro enabled, ExecuteOnAfterConnect reports true and
                // types the same 18 events again.
                Assert.True(((EventService)ServiceContainer.Resolve<IEventService>()).ExecuteOnAfterConnect(engine, entry));
                WaitFor(() => Unread >= 18);
                Assert.Equal("alice<TAB><3B+<9+>9>3B<ENTER>", Typed());
            }
            finally
            {
                // Puts the trust flag back to false so that later tests in the collection start
                // untrusted.
                Stubs.ApplicationServices.ProcessTrusted = false;
            }
        }

        [Fact]
        public void AMacroGoesToTheEntrysOpenTerminalLineByLine()
        {
            var connection = new Connection { ConnectionType = ConnectionType.DaldevelSshTerminal, HostUserName = "alice" };
            var terminal = new StringWriter();
            // Registering a writer under the entry's ID makes it the entry's open terminal, so
            // macros for this connection go to it rather than to the keyboard.
            DaldevelTerminalManager.OpenTerminals[connection.ID] = terminal;

            new SendKeyService().SendToTerminal(null, [new TerminalMacro { Macro = "cd ~$USERNAME$" }, new TerminalMacro { Macro = "ls" }], 0, connection, false);
            SendKeyManager.SendInternal(null, "exit", 0, 0, connection);

            // Each macro line is written after its variables are replaced and is followed by a
            // carriage return; nothing is posted as keystrokes.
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

            // A tag naming the start of a title brings that window forward: Editor matches "Editor
            // - notes.txt". Only x follows the tag, hence two events.
            SendKeyManager.Send("{WINDOW:Editor}x", 0);
            WaitFor(() => Unread >= 2);

            Assert.Same(editor, CGWindowList.Windows[0]);
            Assert.Equal("x", Typed());
            // Returns true and puts the terminal back in front at index 0.
            Assert.True(SendKeyManager.SendFocusPreviousWindows());
            Assert.Same(terminal, CGWindowList.Windows[0]);
        }
    }
}
