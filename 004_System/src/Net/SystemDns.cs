/*
 * Resolves the local host name once through Foundation's NSHost and caches it in a static field,
 * while address and entry lookups pass straight to System.Net.Dns.
 */
namespace System.Net
{
    public static class SystemDns
    {
        static string hostName;
        public static string GetHostName()
        {
            // An empty cached name counts as missing, so it is looked up again on the next call.
            if (string.IsNullOrEmpty(hostName))
            {
                var names = Foundation.NSHost.Current.Names;
                if (names !=null && names.Length > 0)
                {
                    hostName = names[0];
                }
                else
                {
                    hostName = Foundation.NSHost.Current.Name;
                }
            }
            return hostName;
        }
        public static IPAddress[] GetHostAddresses(string hostNameOrAddress) => Dns.GetHostAddresses(hostNameOrAddress);
        public static IPHostEntry GetHostEntry(string hostNameOrAddress) => Dns.GetHostEntry(hostNameOrAddress);
    }
}
