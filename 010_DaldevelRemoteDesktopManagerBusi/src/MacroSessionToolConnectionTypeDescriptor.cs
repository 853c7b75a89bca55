/*
 * Describes the macro session tool kind through the base constructor alone, overriding nothing.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class MacroSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public MacroSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.Macro)
        {
        }
    }
}
