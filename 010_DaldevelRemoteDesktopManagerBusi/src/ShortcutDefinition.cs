/*
 * Declares no members, so an instance carries no data of its own.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ShortcutDefinition
    {
    }
}
