/*
 * Enforces single-instance behaviour on macOS by counting running applications with the main
 * bundle's identifier. CheckInstance does nothing unless OneInstance is set. When another copy is
 * detected and the caller asks for it, BringToFront activates that copy instead of the current
 * process.
 */
namespace Daldevel.RemoteDesktopManager.Managers
{
    using AppKit;
    using Foundation;

    public static class InstanceManager
    {
        public static string InstanceName { get; set; }
        public static bool OneInstance { get; set; }

        public static void BringToFront()
        {
            var apps = NSRunningApplication.GetRunningApplications(NSBundle.MainBundle.BundleIdentifier);
            if (apps.Length > 0)
            {
                // The current process may be listed first; in that case the second entry is
                // activated. With a single entry, that entry is activated even if it is this
                // process.
                var app = apps.Length > 1 && apps[0].ProcessIdentifier == NSRunningApplication.CurrentApplication.ProcessIdentifier ? apps[1] : apps[0];
                app.Activate(NSApplicationActivationOptions.ActivateIgnoringOtherWindows);
                var process = SystemManager.Process;
            }
        }

        public static bool CheckInstance()
        {
            return CheckInstance(false);
        }

        public static bool CheckInstance(bool bringToFront)
        {
            if (!OneInstance)
                return true;

            // True only when exactly one application has this bundle identifier; two or more
            // running copies give false.
            bool instanceFound = NSRunningApplication.GetRunningApplications(NSBundle.MainBundle.BundleIdentifier).Length == 1;
            if (!instanceFound && bringToFront)
                BringToFront();

            return instanceFound;
        }
    }
}
