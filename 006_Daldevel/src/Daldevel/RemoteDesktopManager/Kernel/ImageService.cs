/*
 * Lets managers fetch an entry type's default large image with one static call that passes the
 * engine, connection type and subtype to ImageManager.
 */
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The entries' images as the managers call them.
    /// </summary>
    public static class ImageService
    {
        public static Image GetDefaultLargeImage(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ImageManager.GetDefaultLargeImage(engine, connectionType, connectionSubType);
        }
    }
}
