using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The members of VPNManager.cs that the entry-type catalogue reads, before the whole file comes in; its static
    /// constructor registers the VPN kinds, so that until then none is registered. They give way to that file's.
    /// </summary>
    public static partial class VPNManager
    {
        private static readonly List<VPNTypeDescriptor> descriptors = new List<VPNTypeDescriptor>();

        public static VPNTypeDescriptor[] Descriptors
        {
            get
            {
                return descriptors.ToArray();
            }
        }

        public static VPNTypeDescriptor Find(ConnectionEngine engine, VPNApplication vpnApplication, string applicationSubType)
        {
            foreach (var descriptor in VPNManager.descriptors)
            {
                if (descriptor.Application == vpnApplication
                    && descriptor.ApplicationSubType.NullToEmpty() == applicationSubType.NullToEmpty())
                {
                    return descriptor;
                }
            }

            return null;
        }

        public static bool IsSupported(ConnectionEngine engine, VPNConnection connection)
        {
            var descriptor = VPNManager.Find(engine, connection.Application, connection.ApplicationSubType);

            return descriptor != null && SupportService.IsSupported(descriptor);
        }
    }
}
