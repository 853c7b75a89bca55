/*
 * The password template part of a policy: a mode and a template's ID.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PamPasswordTemplateInfo
    {
        public PasswordTemplateMode Mode { get; set; }

        public string TemplateID { get; set; }
    }
}
