/*
 * Ordered levels whose values run from 0 for None to 6 for Debug, in declared order.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum DebugLevel
    {
        None,
        Basic,
        Low,
        Normal,
        Verbosed,
        Verbose,
        Debug
    }
}
