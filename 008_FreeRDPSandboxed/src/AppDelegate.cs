/*
 * Runs as a helper process that gets a GUID and a process ID from its command line. It connects to
 * a named NSConnection built from that GUID, wraps the result with the RDP session in an RDPProxy,
 * and serves that proxy under its own GUID-based name on a background thread. When the process
 * with the recorded ID terminates, it disconnects the session and quits.
 */
using System;
using ObjCRuntime;
using Foundation;
using AppKit;
using Daldevel.FreeRDP.Wrapper;
using Daldevel.RemoteConnections;

namespace FreeRDPSandboxed
{
	[Register ("AppDelegate")]
	public class AppDelegate : NSApplicationDelegate
	{
		int processID;
		readonly RDPSession session = new RDPSession();
		RDPProxy rdpProxy;
		NSConnection server;

		public AppDelegate ()
		{
		}

		public override void DidFinishLaunching (NSNotification notification)
		{
			string[] args = NSProcessInfo.ProcessInfo.Arguments;
			string processGuid = String.Empty;
			NSWorkspace.SharedWorkspace.NotificationCenter.AddObserver(this, new Selector("appTerminated:"), new NSString("NSWorkspaceDidTerminateApplicationNotification"), null);

			// With no extra arguments, the GUID stays empty and processID keeps its default of 0.
			if(args.Length > 1) {
				processGuid = args[1];
				processID = int.Parse(args[2]);
			}

			session.IPCContainer = true;
			session.IPCContainderID = processGuid;

			RDMProxyImplementation tempProxyImplementation = new RDMProxyImplementation(NSConnection.GetRootProxy<ModernRDMProtocol>(string.Format("net.daldevel.{0}", processGuid), null));
			server = NSConnection.Create(NSPort.Create(), null);
			rdpProxy = new RDPProxy(session, tempProxyImplementation);
			server.RootObject = rdpProxy;
			server.RegisterName(string.Format("net.daldevel.rdp.{0}", processGuid));
			server.ReplyTimeout = 5;
			server.RequestTimeout = 5;
			server.RunInNewThread();

			// Runs only after the server name is registered and serving, so the proxy already
			// exists by then.
			tempProxyImplementation.OnClientConnected();			
		}   

		[Export("appTerminated:")]
		private void AppTerminated(NSNotification note)
		{
			NSObject pidNSObject = note.UserInfo.ObjectForKey (new NSString("NSApplicationProcessIdentifier"));

			int terminatedAppPID = int.Parse (pidNSObject.ToString ());
			
			// Fires for every application that terminates in the workspace, so anything other than
			// the recorded process is ignored.
			if (terminatedAppPID != processID) {
				return;
			}

			if(session != null) {
				session.Disconnect();
			}

			NSApplication.SharedApplication.Terminate(null);
		}	
	}
}
