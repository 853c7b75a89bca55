using Daldevel.RemoteDesktopManager.Managers;
using Foundation;
using System;
using static Daldevel.RemoteDesktopManager.Managers.ThreadManager;

namespace Daldevel.RemoteDesktopManager.Services
{
	public class ThreadTool : IThreadTool
	{
		// Without it the app crashe in Release mode on Big Sur
		// the GC will clean the object and cause a crash in native code
		readonly NSObject invoker = new NSObject();

		public void DoBeginInvokeOnMainThread(Action action)
		{
			// Queues the action and returns at once, without waiting for it to run.
			invoker.BeginInvokeOnMainThread(action);
		}

		public void DoInvokeOnMainThread(Action action)
		{
			// Waits until the action has run on the main thread.
			invoker.InvokeOnMainThread(action);
		}

		/// <summary>
		/// Reflects the calling thread at the moment of the read.
		/// </summary>
		public bool IsMain => NSThread.IsMain;
	}
}
