using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The user cancelled the connection to the data source.
    /// </summary>
    public class UserCancelConnectionException : Exception
    {
        public UserCancelConnectionException()
        {
        }

        public UserCancelConnectionException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
