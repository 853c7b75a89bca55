/*
 * Exposes the application's image handling behind the IImageService contract by forwarding every
 * method to the static ImageManager, so callers depend on the interface instead of the static
 * class. No state lives here: the image lists, default-icon lookups, SVG conversion, favicon
 * fetches and byte or stream conversions all act on whatever ImageManager holds at the time of the
 * call. Because the properties are expression-bodied, each read goes back to ImageManager rather
 * than returning a value captured once. Only RunningImageIndex and ServiceName are answered here
 * without the manager.
 */
using System.IO;
using AppKit;
using CoreGraphics;
using Daldevel.Drawing;
using Daldevel.Images;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Shared.Dashboard;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// Has no fields, so any number of instances all share the same ImageManager state and behave
    /// identically.
    /// </summary>
    public class ImageService : IImageService
    {
        /// <summary>
        /// Re-read from ImageManager on every access, so a list the manager replaces is seen at
        /// once by the next read; the same holds for SmallImageList.
        /// </summary>
        public Daldevel.Core.Graphics.ImageList LargeImageList => ImageManager.LargeImageList;
        /// <summary>
        /// Fixed literal kept in this class rather than taken from ImageManager, so a change to the
        /// image lists does not update it.
        /// </summary>
        public int RunningImageIndex => 2;
        public string ServiceName => "ImageService";
        public Daldevel.Core.Graphics.ImageList SmallImageList => ImageManager.SmallImageList;

        /// <summary>
        /// Byte-array overload of SVG conversion; the string overload further down forwards raw SVG
        /// text to the same-named manager method, and both pass scaleSize through unchanged.
        /// </summary>
        public Image ConvertSvgToImage(byte[] svgImageRaw, int scaleSize)
        {
            return ImageManager.ConvertSvgToImage(svgImageRaw, scaleSize);
        }

        /// <summary>
        /// ImageManager returns a tuple for the image name; only its first element, the Color, is
        /// handed back and the rest of the tuple is dropped.
        /// </summary>
        public Color GetColorFromImageName(string imageName)
        {
            return ImageManager.GetColorFromImageName(imageName).Item1;
        }

        /// <summary>
        /// deviceDpi defaults to null and is forwarded as is, so what happens when no DPI is given
        /// is decided by ImageManager; defaultSvgName is passed along unchanged.
        /// </summary>
        public Image GetDashboardWidgetLargeImage(DashboardWidget widget, string defaultSvgName, int? deviceDpi = null)
        {
            return ImageManager.GetDashboardWidgetLargeImage(widget, defaultSvgName, deviceDpi);
        }

        /// <summary>
        /// Start of the large default-image overloads, one per connection-type enum; the compiler
        /// picks one from the static type of connectionType, and each forwards to the matching
        /// ImageManager overload. The contact and group variants take no engine.
        /// </summary>
        public Image GetDefaultLargeImage(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultLargeImage(engine, connectionType, connectionSubType);
        }

        public Image GetDefaultLargeImage(ContactConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultLargeImage(connectionType, connectionSubType);
        }

        public Image GetDefaultLargeImage(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultLargeImage(engine, connectionType, connectionSubType);
        }

        public Image GetDefaultLargeImage(GroupConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultLargeImage(connectionType, connectionSubType);
        }

        public Image GetDefaultLargeImage(ConnectionEngine engine, CredentialResolverConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultLargeImage(engine, connectionType, connectionSubType);
        }

        public Image GetDefaultLargeImage(ConnectionEngine engine, SessionToolConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultLargeImage(engine, connectionType, connectionSubType);
        }

        public Image GetDefaultLargeImage(ConnectionEngine engine, DocumentConnectionType connectionType, string connectionsSubType)
        {
            return ImageManager.GetDefaultLargeImage(engine, connectionType, connectionsSubType);
        }

        public Image GetDefaultLargeImage(ConnectionEngine engine, VPNApplication connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultLargeImage(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// Small counterparts of the overloads above, selected the same way by the compile-time
        /// type of connectionType.
        /// </summary>
        public Image GetDefaultSmallImage(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultSmallImage(engine, connectionType, connectionSubType);
        }

        public Image GetDefaultSmallImage(ContactConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultSmallImage(connectionType, connectionSubType);
        }

        public Image GetDefaultSmallImage(ConnectionEngine engine, DocumentConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultSmallImage(engine, connectionType, connectionSubType);
        }

        public Image GetDefaultSmallImage(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultSmallImage(engine, connectionType, connectionSubType);
        }

        public Image GetDefaultSmallImage(ConnectionEngine engine, GroupConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultSmallImage(connectionType, connectionSubType);
        }

        public Image GetDefaultSmallImage(ConnectionEngine engine, CredentialResolverConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultSmallImage(engine, connectionType, connectionSubType);
        }

        public Image GetDefaultSmallImage(ConnectionEngine engine, SessionToolConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultSmallImage(engine, connectionType, connectionSubType);
        }

        public Image GetDefaultSmallImage(ConnectionEngine engine, VPNApplication connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultSmallImage(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// A default SVG name can be asked for from a whole Connection, or from its type, sub-type
        /// and master sub-type given separately; both leave the lookup to ImageManager.
        /// </summary>
        public string GetDefaultSvgName(ConnectionEngine engine, Connection connection)
        {
            return ImageManager.GetDefaultSvgName(engine, connection);
        }

        public string GetDefaultSvgName(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, string connectionMasterSubType)
        {
            return ImageManager.GetDefaultSvgName(engine, connectionType, connectionSubType, connectionMasterSubType);
        }

        /// <summary>
        /// timeout defaults to 2000 when the caller omits it and is passed unchanged along with the
        /// website and the default image.
        /// </summary>
        public Image GetFavicon(string website, Image defaultImage, int timeout = 2000)
        {
            return ImageManager.GetFavicon(website, defaultImage, timeout);
        }

        public Image GetImage(ConnectionEngine engine, string fileName, int defaultWidth)
        {
            return ImageManager.GetImage(engine, fileName, defaultWidth);
        }

        public Image GetImageByConnectionID(ConnectionEngine engine, string connectionID)
        {
            return ImageManager.GetImageByConnectionID(engine, connectionID);
        }

        /// <summary>
        /// GetImageBytes, GetImageFromImageBytes and GetStreamFromImage convert between Image and
        /// raw data; IsSvgBytes can be used on bytes first to decide between GetImageFromImageBytes
        /// and ConvertSvgToImage.
        /// </summary>
        public byte[] GetImageBytes(Image image)
        {
            return ImageManager.GetImageBytes(image);
        }

        /// <summary>
        /// size and the optional deviceDPI are forwarded unchanged; null means the caller supplies
        /// no DPI.
        /// </summary>
        public Image GetImageFromImageBytes(byte[] imageBytes, int size, int? deviceDPI = null)
        {
            return ImageManager.GetImageFromImageBytes(imageBytes, size, deviceDPI);
        }

        /// <summary>
        /// selected defaults to false, so callers get the unselected index unless they pass true.
        /// </summary>
        public int GetImageIndex(Connection connection, bool selected = false)
        {
            return ImageManager.GetImageIndex(connection, selected);
        }

        /// <summary>
        /// Palette type can be asked for by Connection or by ConnectionType alone; the second
        /// overload needs no Connection object.
        /// </summary>
        public ImagePaletteType GetImagePaletteType(Connection connection)
        {
            return ImageManager.GetImagePaletteType(connection);
        }

        public ImagePaletteType GetImagePaletteType(ConnectionType connectionType)
        {
            return ImageManager.GetImagePaletteType(connectionType);
        }
        
        /// <summary>
        /// Exposed as an image lookup but served by ImageManager's icon-by-extension method, with
        /// the small flag passed through.
        /// </summary>
        public Image GetImageFromExtension(string extension, bool small)
        {
            return ImageManager.GetIconFromExtension(extension, small);
        }

        public Image GetLargeImage(ConnectionEngine engine, Connection connection)
        {
            return ImageManager.GetLargeImage(engine, connection);
        }

        /// <summary>
        /// Index overloads take a plain int; how an index outside the lists is handled is left to
        /// ImageManager.
        /// </summary>
        public Image GetLargeImage(int index)
        {
            return ImageManager.GetLargeImage(index);
        }

        public Image GetLargeImageFromSVGName(string imageName, string defaultSvgName)
        {
            return ImageManager.GetLargeImageFromSVGName(imageName, defaultSvgName);
        }

        public Image GetSmallImage(ConnectionEngine engine, Connection connection)
        {
            return ImageManager.GetSmallImage(engine, connection);
        }

        public Image GetSmallImage(int index)
        {
            return ImageManager.GetSmallImage(index);
        }

        public Stream GetStreamFromImage(Image image)
        {
            return ImageManager.GetStreamFromImage(image);
        }

        public Image ConvertSvgToImage(string getSvgRaw, int scaleSize)
        {
            return ImageManager.ConvertSvgToImage(getSvgRaw, scaleSize);
        }

        public string GetSvgName(ConnectionEngine engine, Connection connection)
        {
            return ImageManager.GetSvgName(engine, connection);
        }

        /// <summary>
        /// The default-colored check is available from a Connection or from an image name alone.
        /// </summary>
        public bool IsDefaultColoredImage(Connection connection)
        {
            return ImageManager.IsDefaultColoredImage(connection);
        }

        public bool IsDefaultColoredImage(string imageName)
        {
            return ImageManager.IsDefaultColoredImage(imageName);
        }

        public bool IsSvgBytes(byte[] imageBytes)
        {
            return ImageManager.IsSvgBytes(imageBytes);
        }

        /// <summary>
        /// Has no return value; its whole effect is on ImageManager's state for the given engine.
        /// </summary>
        public void LoadConnectionImages(ConnectionEngine engine)
        {
            ImageManager.LoadConnectionImages(engine);
        }
    }
}
