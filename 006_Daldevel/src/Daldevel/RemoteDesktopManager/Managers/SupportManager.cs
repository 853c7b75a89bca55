using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Whether this build opens a kind of entry, and whether new entries of it can be added (not when deprecated).
    /// </summary>
    public static class SupportManager
    {
        public static bool IsAddSupport(IConnectionTypeDescriptor descriptor)
        {
            return IsSupported(descriptor) && !descriptor.IsDeprecated;
        }

        /// <summary>
        /// A sub type (an add-on's kind) is supported when a supported kind of the catalogue has it.
        /// </summary>
        public static bool IsSubTypeSupported(string subType)
        {
            return string.IsNullOrEmpty(subType) || ApplicationManager.ConnectionTypeDescriptors.Any(d => d.SubType == subType && IsSupported(d));
        }

        public static bool IsSupported(IConnectionTypeDescriptor descriptor)
        {
            return descriptor.IsSupported;
        }
    }
}
