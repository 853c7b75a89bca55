/*
 * Loads, selects, saves and names custom images by forwarding each call to the static
 * CustomImageManager. Large and small variants load separately by image name, and the Image alias
 * resolves to Daldevel.Drawing.Image rather than a framework image type.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

using Image = Daldevel.Drawing.Image;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class CustomImageService : ICustomImageService
    {
        public string ServiceName => "CustomImageService";

        public string GetCustomImageColorHex(string imageName)
        {
            return CustomImageManager.GetCustomImageColorHex(imageName);
        }

        public Image LoadCustomLargeImage(string imageName)
        {
            return CustomImageManager.LoadCustomLargeImage(imageName);
        }

        public Image LoadCustomSmallImage(string imageName)
        {
            return CustomImageManager.LoadCustomSmallImage(imageName);
        }

        public void SaveImage(ConnectionEngine engine, Business.Connection connection, bool cacheOnly = false)
        {
            CustomImageManager.SaveImage(connection, cacheOnly);
        }

        /// <summary>
        /// Returns the manager's success flag and hands its imageInfo on unchanged; as an out
        /// parameter it is always assigned when the call returns normally.
        /// </summary>
        public bool SelectCustomImage(ConnectionEngine engine, Image defaultImage, string defaultSvgName, bool isIntegratedImageOnly, string imageName, byte[] imageBytes, string initialImageID, bool isConnection, out CustomImageInfo imageInfo)
        {
            return CustomImageManager.SelectCustomImage(engine, defaultImage, defaultSvgName, isIntegratedImageOnly, imageName, imageBytes, initialImageID, isConnection, out imageInfo);
        }

        public string ExtractName(string imageName)
        {
            return CustomImageManager.ExtractName(imageName);
        }
    }
}
