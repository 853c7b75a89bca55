/*
 * Launches a sandboxed FreeRDP helper app as a child process and sets up two-way NSConnection
 * messaging with it. Launch registers a server under a name built from ID and passes ID and this
 * process's PID to the helper. It then waits up to 20 seconds for the helper to call back through
 * RDMProxy, and only then connects to the helper's own named root object. Status changes shut the
 * server down before being forwarded, and output is passed straight to the callbacks.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Daldevel.FreeRDP.Wrapper;
using Foundation;

namespace Daldevel.RemoteConnections
{
    class RDPProcess : NSObject
    {
        string ExecutablePath
        {
            get
            {
                // Relative path inside a bundle directory, giving
                // "FreeRDPSandboxed.app/Contents/MacOS/FreeRDPSandboxed".
                return $"{EXECUTABLE_NAME}.app/Contents/MacOS/{EXECUTABLE_NAME}";
            }
        }

        const string EXECUTABLE_NAME = "FreeRDPSandboxed";

        readonly ExternalProcess process;
        bool clientConnected;
        string id;
        NSConnection server;

        readonly AutoResetEvent connectionWaitHandle = new AutoResetEvent(false);

        /// <summary>
        /// Process ID
        /// </summary>
        int processID = -1;

        public RDPProcess(string overridePath)
        {
            string exePath;
            // An override path is the directory that holds the .app; otherwise the helper is
            // looked for under Contents/Frameworks of the main bundle.
            if(!string.IsNullOrEmpty(overridePath))
            {
                exePath = Path.Combine(overridePath, ExecutablePath);
                
            }
            else
            {
                exePath = Path.Combine(NSBundle.MainBundle.BundlePath, "Contents", "Frameworks", ExecutablePath);
            }

            process = new ExternalProcess(exePath)
            {
                OnConnectionStatusChanged = OnConnectionStatusChanged,
                OnOutputReceived = OnOutputReceived
            };
        }

        public bool Connected
        {
            get { return process.Connected; }
        }

        public string ID
        { 
            get
            {
                if(id != null)
                {
                    return id;
                }

                // Created once and then reused, because both connection names depend on it. A
                // 16-byte GUID encodes to 24 Base64 characters ending in "=="; swapping "/" and
                // "+" and keeping 22 characters drops that padding.
                string guid = Convert.ToBase64String(System.Guid.NewGuid().ToByteArray());
                guid = guid.Replace("/", "_").Replace("+", "-");

                id = guid.Substring(0, 22);

                return id;
            }
        }

        public ExternalProcess.ConnectionStatusChangeCallback OnConnectionStatusChangeCallback { get; set; }

        public ExternalProcess.OutputReceivedCallback OnOutputReceivedCallback { get; set; }

        public RDMProxy RDMProxy { get; private set; }

        public RDPProxyImplementation RDPProxy { get; private set; }
       
        protected override void Dispose(bool disposing)
        {
            connectionWaitHandle.Dispose();
            process.Dispose();
            base.Dispose(disposing);
        }

        public bool Launch(bool disableLogging)
        {
            server = NSConnection.Create(NSPort.Create(), null);

            RDMProxy = new RDMProxy();
            server.RootObject = RDMProxy;
            // The helper receives ID as an argument and can reach this server under the same name.
            server.RegisterName($"net.daldevel.{ID}");
            server.ReplyTimeout = 5;
            server.RequestTimeout = 5;
            server.RunInNewThread();

            string[] args = { ID, NSProcessInfo.ProcessInfo.ProcessIdentifier.ToString(CultureInfo.InvariantCulture) };

            // Subscribed before the process starts, so a callback from the helper arriving right
            // after launch is still caught.
            RDMProxy.ClientConnectedCallback += OnClientConnected;

            if (!process.Start(args, out processID, disableLogging))
            {
                return false;
            }

            // The wait's result is ignored; whether the helper called back within the timeout is
            // read from clientConnected.
            connectionWaitHandle.WaitOne(TimeSpan.FromSeconds(20));
            if (clientConnected)
            {
                RDPProxy = new RDPProxyImplementation(NSConnection.GetRootProxy<ModernFreeRDPProtocol>($"net.daldevel.rdp.{ID}", null));
            }

            return clientConnected;
        }

        public void Shutdown()
        {
            if(server != null)
            {
                server.Invalidate();
                server.Dispose();
            }
        }

        public void Stop()
        {
            if(process != null)
            {
                process.Stop();
            }

            //We are about to kill the process by force after it has not terminated normally
            System.Threading.Tasks.Task.Delay(3000).ContinueWith(task => {
                // Still -1 when Start never assigned a process ID, so there is nothing to kill.
                if(processID == -1)
                {
                    return;
                }

                var processes = Process.GetProcesses();

                foreach (var p in processes)
                {
                    // Matching the name as well as the ID keeps an unrelated process that reused
                    // the PID from being killed.
                    if (p.Id == processID && p.ProcessName == EXECUTABLE_NAME)
                    {
                        Process.Start("kill", $"-9 {processID}");
                    }
                }
            });
        }

        void OnClientConnected()
        {
            clientConnected = true;

            connectionWaitHandle.Set();
        }

        void OnConnectionStatusChanged(object sender, EventArgs e)
        {
            // Any status change closes the local server before subscribers are told.
            Shutdown();

            OnConnectionStatusChangeCallback?.Invoke(sender, e);
        }

        void OnOutputReceived(string output, bool isError)
        {
            OnOutputReceivedCallback?.Invoke(output, isError);
        }
    }
}
