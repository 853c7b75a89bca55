/*
 * Describes video documents (mp4, mov, avi, mkv) and overrides SupportEmbedded to return true.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class VideoDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public VideoDocumentTypeDescriptor()
            : base(DocumentConnectionType.Video, "mp4", "mov", "avi", "mkv")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
