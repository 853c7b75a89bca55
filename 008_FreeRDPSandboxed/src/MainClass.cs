/*
 * Starts the AppKit application and closes the main window if an exception escapes it.
 */
using System;
using System.Diagnostics;
using AppKit;

namespace FreeRDPSandboxed
{
	class MainClass
	{

		static void Main (string[] args)
		{
			try
			{
				NSApplication.Init ();
				NSApplication.Main (args);
			}
			catch(Exception)
			{
				Process.GetCurrentProcess().CloseMainWindow();
			}
		}
	}
}
