/*
 * Describes image documents shown embedded: png, jpg, jpeg, gif, bmp, tif and tiff match, and
 * "photo.JPG" matches because case is ignored.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ImageDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public ImageDocumentTypeDescriptor()
            : base(DocumentConnectionType.Image, "png", "jpg", "jpeg", "gif", "bmp", "tif", "tiff")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
