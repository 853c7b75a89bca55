/*
 * Describes the AppleScript session tool kind by handing its type to the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AppleScriptSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public AppleScriptSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.AppleScript)
        {
        }
    }
}
