/*
 * Exposes IsEmbedded32, whose getter always returns false.
 */
namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class Embedded32Manager
    {
        public static bool IsEmbedded32
        {
            get
            {
                return false;
            }
        }
    }
}
