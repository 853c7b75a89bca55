/*
 * Offers local port checks and random port selection through IPortService, using NativeHelper for
 * the in-use test and PortManager for the random choice.
 */
using Daldevel.NativeHelper;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class PortService : IPortService
    {
        public string ServiceName => nameof(PortService);

        public bool IsPortInUse(int port)
        {
            // Inverts the native availability test for "localhost", so true means the port is
            // taken there.
            return !NativeHelper.NativeHelper.IsPortAvailable(port, "localhost");
        }

        /// <summary>
        /// The defaults pick from 10000 to 65535, exclude well-known, registered and session ports,
        /// and skip the in-use check. All arguments are forwarded unchanged.
        /// </summary>
        public int RandomPort(ConnectionEngine engine, int fromValue = 10000, int toValue = 65535, bool excludeWellKnownPorts = true, bool excludeRegisteredPorts = true, bool excludeSessionsPorts = true, int[] excludedCustomPorts = null, bool checkPortInUse = false)
        {
            return PortManager.RandomPort(engine, fromValue, toValue, excludeWellKnownPorts, excludeRegisteredPorts, excludeSessionsPorts, excludedCustomPorts, checkPortInUse);
        }
    }
}
