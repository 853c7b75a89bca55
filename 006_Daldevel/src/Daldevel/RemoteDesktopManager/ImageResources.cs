using AppKit;
using CoreGraphics;
using Daldevel.Drawing;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The application's images as its own files name them; the art is missing, so each is a blank placeholder of its size.
    /// </summary>
    public static partial class ImageResources
    {
        public static Image SessionPowerShellLarge => new NSImage(new CGSize(32, 32));

        public static Image BatchActionConvertWebToWebBrowserLarge => new NSImage(new CGSize(32, 32));

        public static Image BatchActionConvertWebToWebBrowserSmall => new NSImage(new CGSize(16, 16));

        public static Image MacroScriptAppleScriptSmall => new NSImage(new CGSize(16, 16));

        public static Image MacroScriptAppleScriptLarge => new NSImage(new CGSize(32, 32));

        public static Image SessionAzureStorageSmall => new NSImage(new CGSize(16, 16));

        public static Image SessionAzureStorageLarge => new NSImage(new CGSize(32, 32));

        public static Image SessionVMwareVmrcConsoleSmall => new NSImage(new CGSize(16, 16));

        public static Image SessionVMwareVmrcConsoleLarge => new NSImage(new CGSize(32, 32));

        public static Image RibbonExecuteMacroLarge => new NSImage(new CGSize(32, 32));

        public static Image GetSectionImage(string name) => new NSImage(new CGSize(32, 32));

        /// <summary>
        /// The large image of the given name.
        /// </summary>
        public static Image GetLargeImage(string name, string variant) => ApplicationLarge;

        public static Image BatchActionDetectMacAddressesSmall => new NSImage(new CGSize(16, 16));

        public static Image BatchActionDetectMacAddressesLarge => new NSImage(new CGSize(32, 32));
    }
}
