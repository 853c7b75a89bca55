using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Daldevel.FreeRDP.Wrapper;
using Daldevel.RemoteConnections;
using Foundation;

namespace Daldevel.Tests
{
    // The app side starts the built helper program (008) as a second process and drives its session over the
    // distributed-objects stand-in; one class, so that one helper runs at a time.
    public class FreeRDPSandboxedTests
    {
        /// <summary>
        /// The helper's build folder is passed in through assembly metadata; First throws if the
        /// key is absent.
        /// </summary>
        static readonly string helperFolder = typeof(FreeRDPSandboxedTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "FreeRDPSandboxed").Value;

        static NSMutableDictionary Settings(string host = "127.0.0.1")
        {
            var settings = new NSMutableDictionary();
            // 64 × 48 keeps the shared frame buffer small: 64 × 48 × 4 = 12,288 bytes.
            foreach (var (key, value) in new (string, NSObject)[] { ("Host", new NSString(host)), ("Username", new NSString("alice")),
                ("Width", NSNumber.FromInt32(64)), ("Height", NSNumber.FromInt32(48)), ("DynamicResolution", NSNumber.FromBoolean(true)), ("IsJumpHost", NSNumber.FromBoolean(true)) })
                settings.Add(new NSString(key), value);
            return settings;
        }

        static RDPProcess Launch(out ManualResetEventSlim exited)
        {
            var process = new RDPProcess(helperFolder);
            var signal = exited = new ManualResetEventSlim();
            // A status change is only expected when the helper exits, so the callback serves as
            // the exit signal.
            process.OnConnectionStatusChangeCallback = (sender, e) => signal.Set();
            Assert.True(process.Launch(true));
            return process;
        }

        [Fact]
        public void AppSideRunsASessionInTheHelperProcess()
        {
            using var process = Launch(out var exited);
            var app = process.RDMProxy;
            var rdp = process.RDPProxy;
            var events = new List<string>();
            using var painted = new ManualResetEventSlim();
            using var resized = new ManualResetEventSlim();
            using var done = new ManualResetEventSlim();
            app.AuthenticateCallback = (ref string user, ref string password, ref string domain) => { events.Add($"password for {user}"); password = "secret"; return true; };
            // The callback reads rdp.Connected while the helper waits on it, so calls must be able
            // to go back into the helper. Connected is still False at that point.
            app.VerifyX509CertificateCallback = (data, host, port, flags) => { events.Add($"certificate {host} {rdp.Connected}"); return 1; };   // asks the helper back
            app.NewCursorCallback = (id, data, x, y, w, h, hotX, hotY) => events.Add($"pointer {w}x{h} {Marshal.ReadByte((IntPtr)data)}");   // read from shared memory
            app.RegionUpdatedCallback = (x, y, w, h) => painted.Set();
            app.DesktopSizeChangedCallback = (w, h) => { events.Add($"size {w}x{h}"); resized.Set(); };
            app.ClipboardUpdatedCallback = text => events.Add($"clipboard {text}");
            app.JumpMessageReceivedCallback = (channel, data) => events.Add($"{channel} {data}");
            app.DisconnectionCompletedCallback = done.Set;

            rdp.SetSettings(Settings());
            // 0 means the connection succeeded.
            Assert.Equal(0u, rdp.Connect());
            // Frame updates, and so RegionUpdated, only start after StartUpdateProcess.
            rdp.StartUpdateProcess();
            Assert.True(painted.Wait(5000));
            Assert.Equal((true, 64, 48), (rdp.Connected, rdp.Width, rdp.Height));
            // The frame buffer is shared memory named by the process ID, with 4 bytes per pixel.
            // Every byte must be non-zero, so the whole frame has been painted.
            using (var frame = SharedMemoryBuffer.NewInstanceRead(process.ID, 64 * 48 * 4)) {
                var pixels = new byte[64 * 48 * 4];
                Marshal.Copy(frame.Handle, pixels, 0, pixels.Length);
                Assert.All(pixels, b => Assert.NotEqual(0, b));
            }

            rdp.SendKeyboardInput(1, 30);
            rdp.SendMouseInput(0x9000, 10, 20);
            rdp.SendClipboard("copied text");
            rdp.SendOnVirtualChannel("RDMJump", "open host");
            // A new monitor layout must come back as a desktop size change to 100 × 60.
            Assert.True(rdp.SendMonitorLayout(100, 60, 100, 100));
            Assert.True(resized.Wait(5000));
            rdp.Disconnect();

            Assert.True(done.Wait(5000));
            Assert.False(rdp.Connected);
            // Keyboard and mouse input raise no event; the expected list also fixes the order of
            // the callbacks.
            Assert.Equal(new[] { "certificate 127.0.0.1 False", "password for alice", "pointer 2x2 255", "clipboard copied text", "RDMJump open host", "size 100x60" }, events);
            process.Stop();
            Assert.True(exited.Wait(5000));
        }

        [Fact]
        public void HelperErrorsReachTheAppSide()
        {
            using var process = Launch(out var exited);
            var rdp = process.RDPProxy;

            // The helper's exception text travels back inside RdpIpcException.
            var error = Assert.Throws<RdpIpcException>(() => rdp.SendKeyboardInput(1, 30));   // no session yet
            rdp.SetSettings(Settings(host: ""));
            // An empty host makes Connect fail with a non-zero code, which GetConnectionError then
            // returns as text.
            var code = rdp.Connect();

            Assert.StartsWith("System.NullReferenceException: ", error.Message);
            Assert.NotEqual(0u, code);
            Assert.Equal(code.ToString(), rdp.GetConnectionError());
            process.Stop();
            Assert.True(exited.Wait(5000));
            Daldevel.Posix.SystemCall.shm_unlink($"/{process.ID}");   // the failed session's frame buffer outlives the stopped helper
        }

        [Fact]
        public void HelperEndsWithItsParent()
        {
            var id = Guid.NewGuid().ToString("N");
            // The app side's proxy is registered under "net.daldevel." plus the ID that is passed
            // to the helper as its first argument.
            var server = NSConnection.Create(NSPort.Create(), null);
            var app = new RDMProxy();
            using var connected = new ManualResetEventSlim();
            app.ClientConnectedCallback = connected.Set;
            server.RootObject = app;
            server.RegisterName($"net.daldevel.{id}");
            server.RunInNewThread();
            // The sleep process's ID is passed to the helper as its parent's ID.
            using var parent = Process.Start("sleep", "60");
            using var exited = new ManualResetEventSlim();
            using var helper = new ExternalProcess(Path.Combine(helperFolder, "FreeRDPSandboxed.app/Contents/MacOS/FreeRDPSandboxed")) { OnConnectionStatusChanged = (sender, e) => exited.Set() };
            Assert.True(helper.Start([id, parent.Id.ToString()], out _, true));
            // The helper has to connect first, so that its exit can only come from the parent's
            // death.
            Assert.True(connected.Wait(10000));

            parent.Kill();

            Assert.True(exited.Wait(10000));
            // Releases the connection registered under this test's name.
            server.Invalidate();
        }

        [Fact]
        public void LaunchFailsWithoutAHelperThatConnects()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            // A folder without the helper bundle is rejected before anything is started.
            Assert.Throws<ArgumentException>(() => new RDPProcess(folder).Launch(true));
            var helper = Path.Combine(folder, "FreeRDPSandboxed.app/Contents/MacOS/FreeRDPSandboxed");
            Directory.CreateDirectory(Path.GetDirectoryName(helper));
            // This script never connects. It echoes its second argument, the parent's process ID,
            // to standard error and then keeps running.
            File.WriteAllText(helper, "#!/bin/sh\necho \"started with $2\" >&2\nexec sleep 60\n");
            File.SetUnixFileMode(helper, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            using var process = new RDPProcess(folder);
            var output = new List<string>();
            process.OnOutputReceivedCallback = (text, isError) => output.Add($"{(isError ? "error" : "out")}: {text}");

            Assert.False(process.Launch(true));   // waits 20 s for the helper

            // A failed launch leaves no proxy to call.
            Assert.Null(process.RDPProxy);
            // Standard error is forwarded as error output and shows that the helper was given this
            // process's ID.
            Assert.Equal(new[] { $"error: started with {Environment.ProcessId}" }, output);
            // The script is still sleeping, so it has to be stopped.
            process.Stop();
            Directory.Delete(folder, true);
        }
    }
}
