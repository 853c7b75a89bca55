using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The sign-in to the server data source failed.
    /// </summary>
    public class RDMSLoginException : Exception
    {
        public RDMSLoginException()
        {
        }

        public RDMSLoginException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
