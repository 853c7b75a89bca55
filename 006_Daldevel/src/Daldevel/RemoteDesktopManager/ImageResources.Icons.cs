/*
 * Serves the app's icons as shared placeholders. Each image property returns one of two blank
 * bitmaps, 32 or 16 points square, and each SVG lookup returns the same empty 32 by 32 SVG
 * whatever the name, palette or color. The image methods pass that SVG to the settable
 * SvgConverterService, along with a name-and-size string and a size scaled by DpiManager for the
 * screen.
 */
using AppKit;
using CoreGraphics;
using Daldevel.Drawing;
using Daldevel.Images;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The app's icons. The art is missing: every icon is one blank placeholder, the SVG text of each named icon is one
    /// blank SVG, drawn at the size asked for.
    /// </summary>
    public static partial class ImageResources
    {
        /// <summary>
        /// Since every lookup returns this, icons can differ only in the name-and-size string and
        /// the size handed to the converter.
        /// </summary>
        private const string PlaceholderSvg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"32\" height=\"32\" viewBox=\"0 0 32 32\"/>";

        /// <summary>
        /// Built once: every large icon property returns this one instance rather than a new image
        /// per call.
        /// </summary>
        private static readonly Image PlaceholderLarge = new NSImage(new CGSize(32, 32));
        /// <summary>
        /// The 16 by 16 counterpart, shared the same way by every small icon property.
        /// </summary>
        private static readonly Image PlaceholderSmall = new NSImage(new CGSize(16, 16));

        /// <summary>
        /// Settable so another converter can be used; each SVG image method renders through
        /// whatever service is set when it runs.
        /// </summary>
        public static ISvgConverterService SvgConverterService { get; set; } = new ImageManager.SvgConverterService();

        /// <summary>
        /// Different names give the very same object, so reference comparison cannot tell these
        /// icons apart.
        /// </summary>
        public static Image ApplicationLarge => PlaceholderLarge;
        public static Image ApplicationSmall => PlaceholderSmall;
        public static Image ContactDefaultLarge => PlaceholderLarge;
        public static Image ContactDefaultSmall => PlaceholderSmall;
        public static Image CredentialDefaultLarge => PlaceholderLarge;
        public static Image CredentialDefaultSmall => PlaceholderSmall;
        public static Image DashboardMigrateCustomImagesLarge => PlaceholderLarge;
        public static Image DashboardSessionLarge => PlaceholderLarge;
        public static Image DashboardSessionSmall => PlaceholderSmall;
        public static Image DataEntryAccountLarge => PlaceholderLarge;
        public static Image DataEntryAccountSmall => PlaceholderSmall;
        public static Image DocumentDefaultLarge => PlaceholderLarge;
        public static Image DocumentDefaultSmall => PlaceholderSmall;
        public static Image GroupFolderLarge => PlaceholderLarge;
        public static Image GroupFolderSmall => PlaceholderSmall;
        public static Image GroupRootLarge => PlaceholderLarge;
        public static Image GroupRootSmall => PlaceholderSmall;
        public static Image MacroScriptSessionToolLarge => PlaceholderLarge;
        public static Image MacroScriptSessionToolSmall => PlaceholderSmall;
        public static Image RibbonTemplateGroupLarge => PlaceholderLarge;
        public static Image RibbonTemplateGroupSmall => PlaceholderSmall;
        public static Image SessionAddOnLarge => PlaceholderLarge;
        public static Image SessionAddOnSmall => PlaceholderSmall;
        public static Image StatusAddOnMissingLarge => PlaceholderLarge;
        public static Image StatusAddOnMissingSmall => PlaceholderSmall;
        public static Image StatusConnectedLarge => PlaceholderLarge;
        public static Image StatusConnectedSmall => PlaceholderSmall;
        public static Image SyncSyncLarge => PlaceholderLarge;
        public static Image SyncSyncSmall => PlaceholderSmall;
        public static Image VPNCustomLarge => PlaceholderLarge;
        public static Image VPNCustomSmall => PlaceholderSmall;

        /// <summary>
        /// The SVG text of the named icon in a palette.
        /// </summary>
        public static string GetSvgRaw(string svgName, ImagePaletteType paletteType)
        {
            // svgName and paletteType are not read, so an unknown or null name still returns the
            // placeholder.
            return PlaceholderSvg;
        }

        /// <summary>
        /// The SVG text of the named icon in a color.
        /// </summary>
        public static string GetSvgRaw(string svgName, Color color)
        {
            return PlaceholderSvg;
        }

        /// <summary>
        /// The SVG text of the named icon in a color given as hexadecimal RGB.
        /// </summary>
        public static string GetCustomSvgRaw(string svgName, string colorHex)
        {
            // colorHex is never parsed, so a malformed value raises no error here.
            return PlaceholderSvg;
        }

        /// <summary>
        /// The named icon drawn at a size (in points, scaled to the screen).
        /// </summary>
        public static Image GetSvgImage(string svgName, ImagePaletteType paletteType, int size, int? deviceDpi = null)
        {
            // Example: svgName "Folder" and size 16 give the string "Folder16x16"; the pixel size
            // is ScaleSize(16, deviceDpi), with a null deviceDpi handed on unchanged.
            return SvgConverterService.Convert(GetSvgRaw(svgName, paletteType), $"{svgName}{size}x{size}", DpiManager.ScaleSize(size, deviceDpi));
        }

        /// <summary>
        /// The effect argument is not used; the size is fixed at 32.
        /// </summary>
        public static Image GetSvgLargeImage(string svgName, ImagePaletteType paletteType, ImageEffect effect = ImageEffect.None, int? deviceDpi = null)
        {
            return GetSvgImage(svgName, paletteType, 32, deviceDpi);
        }

        /// <summary>
        /// Like the large overload but at 16, with effect likewise unused.
        /// </summary>
        public static Image GetSvgSmallImage(string svgName, ImagePaletteType paletteType, ImageEffect effect = ImageEffect.None, int? deviceDpi = null)
        {
            return GetSvgImage(svgName, paletteType, 16, deviceDpi);
        }

        /// <summary>
        /// The color overloads skip GetSvgImage and build the same kind of string and scaled size
        /// themselves, e.g. "Folder32x32" from 32.
        /// </summary>
        public static Image GetSvgLargeImage(string svgName, Color color, ImageEffect effect = ImageEffect.None, int? deviceDpi = null)
        {
            return SvgConverterService.Convert(GetSvgRaw(svgName, color), $"{svgName}32x32", DpiManager.ScaleSize(32, deviceDpi));
        }

        public static Image GetSvgSmallImage(string svgName, Color color, ImageEffect effect = ImageEffect.None, int? deviceDpi = null)
        {
            return SvgConverterService.Convert(GetSvgRaw(svgName, color), $"{svgName}16x16", DpiManager.ScaleSize(16, deviceDpi));
        }
    }
}
