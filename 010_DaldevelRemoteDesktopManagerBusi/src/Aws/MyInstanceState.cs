/*
 * Lists AWS instance lifecycle states, each with a fixed numeric code spaced by sixteen.
 */
namespace Daldevel.RemoteDesktopManager.Business.Aws
{
    public enum MyInstanceState
    {
        Pending = 0,
        Running = 16,
        ShuttingDown = 32,
        Terminated = 48,
        Stopping = 64,
        Stopped = 80
    }
}
