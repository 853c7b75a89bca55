/*
 * Describes the VBScript session-tool kind and passes isSupported as false to the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class VBScriptSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public VBScriptSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.VBScript, isSupported: false)
        {
        }
    }
}
