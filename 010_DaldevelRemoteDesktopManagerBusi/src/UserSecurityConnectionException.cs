using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The user's rights do not allow the connection to the data source.
    /// </summary>
    public class UserSecurityConnectionException : Exception
    {
        public UserSecurityConnectionException()
        {
        }

        public UserSecurityConnectionException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
