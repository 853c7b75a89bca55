/*
 * Initializes AppKit, then hands control to the main application loop.
 */
using AppKit;

namespace Daldevel.RemoteDesktopManager
{
    static class MainClass
    {
        static void Main(string[] args)
        {
            NSApplication.Init();
            NSApplication.Main(args);
        }
    }
}
