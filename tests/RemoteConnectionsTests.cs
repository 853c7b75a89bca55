/*
 * Runs RDPSession end to end against the NativeRdp engine and reads the engine's recorded state
 * through the session's non-public Rdp property. Each test builds a session with Session, which
 * accepts every server certificate unless the test replaces that callback. Asynchronous outcomes
 * are awaited on ManualResetEventSlim signals, set by session callbacks, for up to five seconds.
 * The tests cover shared-memory frames for the helper, connection loss, input, clipboard and jump
 * channel, resizing, credential and PIN prompts, error codes and smartcard choice. Tests that
 * change NativeRdp statics restore them in finally blocks.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using Daldevel.Rdp.Native;
using Daldevel.RemoteConnections;
using Daldevel.RemoteDesktopManager;
using Foundation;
using RemoteConnections;

namespace Daldevel.Tests
{
    // One class: the sessions share the engine's static state (library loaded, smartcards in the reader).
    public class RemoteConnectionsTests
    {
        /// <summary>
        /// A 64x48 desktop keeps buffer sizes easy to trace: 64 * 48 * 4 bytes is 12288.
        /// </summary>
        static RDPSettings Settings() => new() { Host = "127.0.0.1", Port = 3389, Username = "alice", Password = "secret", Width = 64, Height = 48 };

        static RDPSession Session(RDPSettings settings)
        {
            // Returning 1 accepts the certificate; the refusal test shows that returning 0 fails
            // the connection.
            var session = new RDPSession { OnVerifyX509Certificate = (data, host, port, flags) => 1 };
            session.SetSettings(settings);
            return session;
        }

        /// <summary>
        /// Reflection reaches the engine behind the session, so tests can check what the session
        /// passed on to it.
        /// </summary>
        static NativeRdp Engine(RDPSession session) =>
            (NativeRdp)typeof(RDPSession).GetProperty("Rdp", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(session)!;

        /// <summary>
        /// Set is handed out as an Action, so callbacks can signal without holding the event
        /// itself.
        /// </summary>
        static ManualResetEventSlim Signal(out Action set)
        {
            var signal = new ManualResetEventSlim();
            set = signal.Set;
            return signal;
        }

        [Fact]
        public void HelperSessionPaintsFramesIntoSharedMemoryUntilDisconnected()
        {
            // A fresh ID names the shared-memory buffer, so separate runs never open each other's
            // buffer.
            var id = Guid.NewGuid().ToString("N");
            var keys = new NSObject[] { new NSString("Host"), new NSString("Port"), new NSString("Username"), new NSString("Password"), new NSString("Width"), new NSString("Height"), new NSString("RedirectPrinters") };
            var values = new NSObject[] { new NSString("127.0.0.1"), NSNumber.FromInt32(3390), new NSString("alice"), new NSString("secret"), NSNumber.FromInt32(64), NSNumber.FromInt32(48), NSNumber.FromBoolean(true) };
            // Settings are built from an NSDictionary whose keys and values pair by position; port
            // 3390 differs from the usual 3389, which shows the dictionary is actually read.
            using var session = Session(new RDPSettings(NSDictionary.FromObjectsAndKeys(values, keys)));
            // In container mode, frames are written to the shared-memory buffer named by the ID.
            session.IPCContainer = true;
            session.IPCContainderID = id;
            using var frame = Signal(out var painted);
            using var done = Signal(out var completed);
            session.OnRegionUpdated = (x, y, w, h) => painted();
            session.OnDisconnectionCompleted = () => completed();
            var cursors = new List<string>();
            // The first byte of each new pointer image is logged, so its contents can be checked.
            session.OnNewCursor = (cursor, data, x, y, w, h, hotX, hotY) => cursors.Add($"new {cursor} {w}x{h} {Marshal.ReadByte((IntPtr)data)}");
            session.OnSetCursor = cursor => cursors.Add($"set {cursor}");
            session.OnFreeCursor = cursor => { cursors.Add($"free {cursor}"); return 0; };

            // Zero means the connection succeeded.
            Assert.Equal(0u, session.Connect());
            var engine = Engine(session);
            Assert.Equal(("127.0.0.1", 3390, "alice", true), (engine.Host, engine.Port, engine.Username, engine.RedirectPrinters));

            // Frames are painted only after the update process starts, so the frame wait comes
            // after this call.
            session.StartUpdateProcess();
            Assert.True(frame.Wait(5000));
            // The buffer is opened by the same name, sized width * height * 4 bytes, which is
            // 12288 here.
            var app = SharedMemoryBuffer.NewInstanceRead(id, 64 * 48 * 4);
            var pixels = new byte[64 * 48 * 4];
            Marshal.Copy(app.Handle, pixels, 0, pixels.Length);
            // Every byte being nonzero shows that the whole frame was painted.
            Assert.All(pixels, b => Assert.NotEqual(0, b));

            session.Disconnect();
            Assert.True(done.Wait(5000));
            Assert.False(session.Connected);
            // The pointer handle differs from run to run, so it is taken from the first event.
            var pointer = cursors[0].Split(' ')[1];   // the engine's pointer
            // The pointer is created as a 2x2 image whose first byte is 255, then set, then freed,
            // in that order.
            Assert.Equal(new[] { $"new {pointer} 2x2 255", $"set {pointer}", $"free {pointer}" }, cursors);
            app.Dispose();
        }

        [Fact]
        public void ConnectionLostEndsTheSession()
        {
            using var session = Session(Settings());
            using var lost = Signal(out var onLost);
            using var done = Signal(out var completed);
            session.OnConnectionLost = () => onLost();
            session.OnDisconnectionCompleted = () => completed();
            Assert.Equal(0u, session.Connect());
            session.StartUpdateProcess();

            // Ending the connection at the engine, rather than through the session, is reported as
            // a lost connection, and disconnection completes after it.
            Engine(session).Disconnect();

            Assert.True(lost.Wait(5000));
            Assert.True(done.Wait(5000));
        }

        [Fact]
        public void InputReachesTheEngine()
        {
            using var session = Session(Settings());
            Assert.Equal(0u, session.Connect());

            // Scancode 1 with value 30 is logged exactly as it was sent.
            session.SendKeyboardInput(1, 30);
            // The character is sent as a down event and then an up event for code 233.
            session.SendUnicodeKeyboardInput('é');
            // The flags 0x1000 show up in the log as 4096.
            session.SendMouseInput(0x1000, 10, 20);
            RDPKeyboardStateManager.UpdateStates(VirtualKeyCode.NUMLOCK);   // Num Lock off
            RDPKeyboardStateManager.UpdateStates(VirtualKeyCode.SCROLL);    // Scroll Lock on
            // Both events carry the current toggle states, and the engine logs them as 1.
            Assert.True(session.SendFocusInEvent(RDPKeyboardStateManager.States));
            Assert.True(session.SendSynchronizeEvent((uint)RDPKeyboardStateManager.States));
            // Toggling both keys again returns the static keyboard state to how it was, so other
            // tests are not affected.
            RDPKeyboardStateManager.UpdateStates(VirtualKeyCode.NUMLOCK);
            RDPKeyboardStateManager.UpdateStates(VirtualKeyCode.SCROLL);

            Assert.Equal(new[] { "scancode 1 30", "unicode 233 down", "unicode 233 up", "mouse 4096 10 20", "focus 1", "synchronize 1" }, Engine(session).Input);
        }

        [Fact]
        public void ClipboardAndJumpChannelsRoundTrip()
        {
            var settings = Settings();
            // Only a jump-host session is set up with the RDMJump channel used below.
            settings.IsJumpHost = true;
            using var session = Session(settings);
            string clipboard = null, jump = null;
            session.OnServerClipboard = text => clipboard = text;
            session.OnJumpMessageReceived = (channel, data) => jump = $"{channel}: {data}";
            Assert.Equal(0u, session.Connect());

            // The engine echoes both messages back before these calls return, which is why the
            // assertions need no wait.
            session.SendClipboard("copied text");
            session.SendOnVirtualChannel("RDMJump", "open 10.0.0.5");

            Assert.Equal("copied text", clipboard);
            Assert.Equal("RDMJump: open 10.0.0.5", jump);
        }

        [Fact]
        public void DesktopResizeRecreatesTheBuffer()
        {
            var settings = Settings();
            // Dynamic resolution lets a monitor layout change the desktop size.
            settings.DynamicResolution = true;
            using var session = Session(settings);
            using var resized = Signal(out var onResized);
            using var frame = Signal(out var painted);
            session.OnDesktopSizeChanged = (w, h) => onResized();
            // Only a frame at the new width of 100 counts as painted after the resize.
            session.OnRegionUpdated = (x, y, w, h) => { if (w == 100) painted(); };
            Assert.Equal(0u, session.Connect());
            // The old buffer address is kept so the assertions can show that the buffer was
            // replaced.
            var before = session.GetBuffer().Handle;
            session.StartUpdateProcess();

            Assert.True(session.SendMonitorLayout(100, 60, 100, 100));

            Assert.True(resized.Wait(5000));
            Assert.True(frame.Wait(5000));
            Assert.Equal((100, 60), (session.Width, session.Height));
            var buffer = (UnmanagedMemoryBuffer)session.GetBuffer();
            // The new buffer holds 100 * 60 * 4 = 24000 bytes at a new address, and its last byte
            // has been painted.
            Assert.Equal(100 * 60 * 4, buffer.Size);
            Assert.NotEqual(before, buffer.Handle);
            Assert.NotEqual(0, Marshal.ReadByte(buffer.Handle, buffer.Size - 1));
            session.Disconnect();
        }

        [Fact]
        public void CredentialsComeFromSettingsOrTheApp()
        {
            var settings = Settings();
            // With no password in the settings, the app's callback is asked exactly once.
            settings.Password = null;
            settings.GatewayHostname = "gateway.example";
            settings.GatewayUsername = "gw";
            settings.GatewayPassword = "gw-secret";
            using var session = Session(settings);
            var asked = 0;
            session.OnAuthentication = (ref string user, ref string password, ref string domain) => { asked++; password = "typed"; return true; };
            // Gateway credentials are already in the settings, so calling the gateway callback
            // would throw and fail the connection.
            session.OnGatewayAuthentication = (ref string user, ref string password, ref string domain) => throw new InvalidOperationException();

            Assert.Equal(0u, session.Connect());
            Assert.Equal(1, asked);

            // Smartcard logon asks for the PIN.
            settings = Settings();
            settings.SmartcardLogonEnabled = true;
            using var smartcard = Session(settings);
            // Smartcard logon gets its PIN from this callback.
            smartcard.OnPinRequest = (ref string pin) => { pin = "1234"; return true; };
            Assert.Equal(0u, smartcard.Connect());
        }

        [Fact]
        public void RefusedAuthenticationOrCertificateStopsTheConnection()
        {
            var settings = Settings();
            settings.Password = null;
            using var refused = Session(settings);
            refused.OnAuthentication = (ref string user, ref string password, ref string domain) => false;
            // Refusing the prompt ends Connect with the authentication error, and the same code is
            // stored as the connection error, with the name shown below.
            Assert.Equal(NativeRdp.FREERDP_ERROR_AUTHENTICATION_FAILED, refused.Connect());
            Assert.Equal(NativeRdp.FREERDP_ERROR_AUTHENTICATION_FAILED, refused.GetConnectionError()!.Code);
            Assert.Equal("ERRCONNECT_AUTHENTICATION_FAILED", refused.GetErrorInfoString((int)NativeRdp.FREERDP_ERROR_AUTHENTICATION_FAILED));

            using var untrusted = Session(Settings());
            // Returning 0 rejects the certificate, and the connection fails at TLS.
            untrusted.OnVerifyX509Certificate = (data, host, port, flags) => 0;
            Assert.Equal(NativeRdp.FREERDP_ERROR_TLS_CONNECT_FAILED, untrusted.Connect());

            settings = Settings();
            settings.SmartcardLogonEnabled = true;
            using var noPin = Session(settings);
            // Without an OnPinRequest handler, smartcard logon fails authentication.
            Assert.Equal(NativeRdp.FREERDP_ERROR_AUTHENTICATION_FAILED, noPin.Connect());
        }

        [Fact]
        public void ConnectFailsWithACode()
        {
            var noHost = Settings();
            // A missing host fails with the generic connect error.
            noHost.Host = null;
            using (var session = Session(noHost))
                Assert.Equal(NativeRdp.FREERDP_ERROR_CONNECT_FAILED, session.Connect());

            var noSize = Settings();
            // A zero width is rejected before connecting, with a different code.
            noSize.Width = 0;
            using (var session = Session(noSize))
                Assert.Equal(131073u, session.Connect());

            // The helper's frame buffer is named after the session: a second one of that name cannot be made.
            var id = Guid.NewGuid().ToString("N");
            using var first = Session(Settings());
            using var second = Session(Settings());
            first.IPCContainer = second.IPCContainer = true;
            first.IPCContainderID = second.IPCContainderID = id;
            Assert.Equal(0u, first.Connect());
            // The second session's buffer name is already taken, so it fails.
            Assert.Equal(131073u, second.Connect());

            // With the library marked as not loaded, Connect fails; finally restores the flag for
            // the other tests.
            NativeRdp.LibraryLoaded = false;
            try {
                using var session = Session(Settings());
                Assert.Equal(131073u, session.Connect());
            } finally {
                NativeRdp.LibraryLoaded = true;
            }
        }

        [Fact]
        public void SmartcardsArePickedByPinnedHashOrUserHints()
        {
            // A 20-byte hash holding 1 to 20, the length of a SHA-1 digest.
            var hash = Enumerable.Range(1, 20).Select(i => (byte)i).ToArray();
            var encoded = SmartcardUsernameCodec.Encode(hash);
            Assert.StartsWith("SC1:", encoded);
            Assert.True(SmartcardUsernameCodec.TryDecode(encoded, out var decoded));
            Assert.Equal(hash, decoded);
            // A payload too short for a full hash is rejected.
            Assert.False(SmartcardUsernameCodec.TryDecode("SC1:AAAA", out _));
            // A 19-byte hash encodes to an empty string, so only 20-byte hashes are encoded.
            Assert.Equal(string.Empty, SmartcardUsernameCodec.Encode(new byte[19]));

            var pinned = new NativeRdp.SmartCardCertInfo { Sha1Hash = hash, Upn = "bob@corp.example" };
            var alice = new NativeRdp.SmartCardCertInfo { Sha1Hash = new byte[20], Upn = "alice@corp.example", UserHint = "alice", DomainHint = "CORP" };
            // Both certificates are placed in the engine's static card list, and finally empties
            // it again.
            NativeRdp.SmartCards = [pinned, alice];
            try {
                var context = new SmartcardContext("/usr/lib/opensc-pkcs11.so");
                context.Initialize();

                // A user name that encodes a hash picks only the card with that pinned hash.
                Assert.Equal([pinned], context.GetSmartcards(new RDPSettings { Username = encoded }));
                // The user name is trimmed and compared regardless of case, and the domain matches
                // the domain hint.
                Assert.Equal([alice], context.GetSmartcards(new RDPSettings { Username = " Alice ", Domain = "corp" }));
                // The UPN is also compared regardless of case.
                Assert.Equal([alice], context.GetSmartcards(new RDPSettings { Username = "ALICE@corp.example" }));
                // The card found by the last search is kept as the selected one.
                Assert.Same(alice, context.SelectedSmartcard);
                // Settings without a user give both cards.
                Assert.Equal(2, context.GetSmartcards(new RDPSettings()).Length);
            } finally {
                NativeRdp.SmartCards = [];
            }
        }
    }
}
