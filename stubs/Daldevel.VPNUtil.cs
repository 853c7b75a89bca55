// Stand-in for macOS's VPN configuration (host; the NetworkExtension services, reached through the maker's VPNUtil
// binding): the VPN services of the network settings. Plain: the run adds the services; one connects and disconnects
// by recording it, and loading the configurations reports no error. Only the members that the project's files call.
using Foundation;

namespace Daldevel.VPNUtil
{
	public class ACNEService
	{
		public ACNEService(string name) => Name = name;

		public string Name { get; }

		public bool Connected { get; private set; }

		public void Connect() => Connected = true;

		public void Disconnect() => Connected = false;
	}

	public class ACNEServicesManager
	{
		public static ACNEServicesManager SharedNEServicesManager { get; } = new ACNEServicesManager();

		public ACNEService[] NEServices { get; set; } = [];

		public void LoadConfigurationsWithHandler(Action<NSError> handler) => handler(null);
	}
}
