namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What a check that a host is online asks: the host and port, how it is checked and how long it waits.
    /// </summary>
    public class IsOnlineParameter
    {
        public string CheckHTTPCodeCustomStatus { get; set; }

        public int CheckHTTPCodeTimeout { get; set; }

        public string Host { get; set; }

        public PingConnectionMethod Method { get; set; }

        public int PacketCount { get; set; }

        public int Port { get; set; }
    }
}

// The invokable operations' namespace, which IActiveDirectoryManagerExecutionContext imports for IsOnlineParameter.
namespace Daldevel.RemoteDesktopManager.Business.Invokables { }
