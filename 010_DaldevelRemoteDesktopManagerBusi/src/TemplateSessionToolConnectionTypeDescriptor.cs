/*
 * Describes the Template session tool type by passing SessionToolConnectionType.Template to the
 * base constructor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TemplateSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public TemplateSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.Template)
        {
        }
    }
}
