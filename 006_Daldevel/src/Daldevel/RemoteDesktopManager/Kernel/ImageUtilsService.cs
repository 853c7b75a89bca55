using Daldevel.Drawing;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The image utilities as the managers call them.
    /// </summary>
    public static class ImageUtilsService
    {
        public static Image ResizeImage(Image image, int width, int height)
        {
            return ImageUtils.ResizeImage(image, width, height);
        }
    }
}
