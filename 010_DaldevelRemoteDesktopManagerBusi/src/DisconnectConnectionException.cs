using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The data source closed the connection.
    /// </summary>
    public class DisconnectConnectionException : Exception
    {
        public DisconnectConnectionException()
        {
        }

        public DisconnectConnectionException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
