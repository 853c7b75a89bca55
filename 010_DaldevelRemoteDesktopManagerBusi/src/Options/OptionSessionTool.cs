/*
 * Holds a session tool's ID and whether it shows, plus a global visibility that is Undefined by
 * default or Hide.
 */
namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public class OptionSessionTool
    {
        public string ID { get; set; }

        public bool Visible { get; set; }
    }

    public enum OptionGlobalSessionToolVisibility
    {
        Undefined,
        Hide
    }
}
