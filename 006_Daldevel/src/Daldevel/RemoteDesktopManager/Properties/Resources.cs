using AppKit;
using CoreGraphics;
using Daldevel.Drawing;

namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// The application's own images; the art is missing, so each is a blank placeholder of its size.
    /// </summary>
    public static class Resources
    {
        public static Image ApplicationTrayTemplate => new NSImage(new CGSize(18, 18));
    }
}
