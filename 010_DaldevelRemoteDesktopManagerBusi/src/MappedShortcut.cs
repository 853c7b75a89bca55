/*
 * A shortcut type with no members, so instances carry no data.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class MappedShortcut
    {
    }
}
