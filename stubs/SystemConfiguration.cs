// Stand-in for macOS's SystemConfiguration framework (host): the reachability of the network, and the dynamic store of
// the network's state as the app's client binding names it (Client.SCDynamicStore). Plain: an address or a host is reachable while
// this machine has a network up, and a scheduled reachability calls its notification when that changes (.NET's view of
// the network); the store answers the keys of the primary interface and of an interface's IPv4 addresses from this
// machine's interfaces. Only the members that the project's files call.
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Foundation;

namespace SystemConfiguration
{
	[Flags]
	public enum NetworkReachabilityFlags
	{
		Reachable = 1 << 1,
		ConnectionRequired = 1 << 2,
		ConnectionAutomatic = 1 << 3,
	}

	public class NetworkReachability
	{
		public delegate void Notification(NetworkReachabilityFlags flags);

		Notification notification;

		public NetworkReachability(IPAddress address)
		{
			Address = address;
		}

		public IPAddress Address { get; }

		public bool TryGetFlags(out NetworkReachabilityFlags flags)
		{
			flags = Flags(NetworkInterface.GetIsNetworkAvailable());
			return true;
		}

		public void SetNotification(Notification callback) => notification = callback;

		public void Schedule() => NetworkChange.NetworkAvailabilityChanged += (sender, e) => notification?.Invoke(Flags(e.IsAvailable));

		static NetworkReachabilityFlags Flags(bool available) => available ? NetworkReachabilityFlags.Reachable : 0;

		public NetworkReachability(string host)
		{
			Host = host;
		}

		public string Host { get; }

		public void Unschedule() => notification = null;

		public void Dispose()
		{
		}
	}
}

namespace Client
{
	public class SCDynamicStore
	{
		public SCDynamicStore(string name)
		{
			Name = name;
		}

		public string Name { get; }

		/// <summary>The value of a key ("State:/Network/Global/IPv4", "State:/Network/Interface/&lt;name&gt;/IPv4"): a
		/// dictionary's handle, or none.</summary>
		public IntPtr CopyValue(string key)
		{
			var interfaces = NetworkInterface.GetAllNetworkInterfaces().Where(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback);
			NSDictionary value = null;
			if (key == "State:/Network/Global/IPv4")
			{
				var primary = interfaces.FirstOrDefault(i => i.GetIPProperties().GatewayAddresses.Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork));
				if (primary != null)
					value = NSDictionary.FromObjectAndKey(new NSString(primary.Name), new NSString("PrimaryInterface"));
			}
			else if (key.StartsWith("State:/Network/Interface/") && key.EndsWith("/IPv4"))
			{
				var name = key.Split('/')[3];
				var addresses = interfaces.Where(i => i.Name == name).SelectMany(i => i.GetIPProperties().UnicastAddresses)
					.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Select(a => (NSObject)new NSString(a.Address.ToString())).ToArray();
				if (addresses.Length > 0)
					value = NSDictionary.FromObjectAndKey(NSArray.FromNSObjects(addresses), new NSString("Addresses"));
			}
			return value?.Handle.Handle ?? IntPtr.Zero;
		}
	}
}
