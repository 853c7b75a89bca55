/*
 * An empty class: it holds no members and adds no behavior.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ApplicationToolCustom
    {
    }
}
