using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The support service as the managers call it: whether this build supports a kind of entry.
    /// </summary>
    public static class SupportService
    {
        public static bool IsSupported(IConnectionTypeDescriptor descriptor)
        {
            return SupportManager.IsSupported(descriptor);
        }
    }
}
