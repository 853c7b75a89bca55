/*
 * Lists private attachment kinds; AttachmentV2, with value zero, is its only member.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum PrivateAttachmentType
    {
        AttachmentV2
    }
}
