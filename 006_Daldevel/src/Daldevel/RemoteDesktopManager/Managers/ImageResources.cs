using AppKit;
using CoreGraphics;
using Daldevel.Drawing;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The images of the app's actions and sessions; the art is missing here, so each is a blank placeholder of its size.
    /// </summary>
    public static class ImageResources
    {
        public static Image MacroScriptAppleScriptSmall => Blank(16);

        public static Image MacroScriptAppleScriptLarge => Blank(32);

        public static Image SessionAzureStorageSmall => Blank(16);

        public static Image SessionAzureStorageLarge => Blank(32);

        public static Image SessionVMwareVmrcConsoleSmall => Blank(16);

        public static Image SessionVMwareVmrcConsoleLarge => Blank(32);

        private static Image Blank(int size)
        {
            return new Image(new NSImage(new CGSize(size, size)));
        }
    }
}
