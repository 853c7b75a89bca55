/*
 * An empty class that declares no members of its own.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class UserInfoTemplate
    {
    }
}
