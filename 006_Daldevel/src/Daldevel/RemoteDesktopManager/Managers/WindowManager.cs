using System.Collections.Generic;
using System.Linq;
using CoreGraphics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The windows on the screen, front first, as the window server lists them; one can be brought to the front.
    /// </summary>
    public static class WindowManager
    {
        public class WindowInfo
        {
            internal CGWindow Window { get; init; }

            public string Title => Window.Title;

            public bool IsVisible => Window.OnScreen;
        }

        public static List<WindowInfo> List { get; private set; } = new List<WindowInfo>();

        public static void Refresh()
        {
            List = CGWindowList.Windows.Select(w => new WindowInfo { Window = w }).ToList();
        }

        public static void ForceForegroundWindow(WindowInfo window)
        {
            CGWindowList.BringToFront(window.Window);
        }

        /// <summary>
        /// Brings the window behind the front one to the front; false when there is none.
        /// </summary>
        public static bool SendFocusPreviousWindow()
        {
            var previous = CGWindowList.Windows.Where(w => w.OnScreen).Skip(1).FirstOrDefault();

            if (previous == null)
                return false;

            CGWindowList.BringToFront(previous);
            return true;
        }
    }
}
