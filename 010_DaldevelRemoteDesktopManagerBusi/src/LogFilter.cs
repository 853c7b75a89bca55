/*
 * A log filter type with no members, so it holds no state.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class LogFilter
    {
    }
}
