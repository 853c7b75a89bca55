/*
 * Describes the AutoHotKey session tool kind, giving the base descriptor its type and isSupported
 * false.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AutoHotKeySessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public AutoHotKeySessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.AutoHotKey, isSupported: false)
        {
        }
    }
}
