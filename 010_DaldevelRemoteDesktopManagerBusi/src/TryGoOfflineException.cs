using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The data source cannot be reached: the application tries its offline copy.
    /// </summary>
    public class TryGoOfflineException : Exception
    {
        public TryGoOfflineException()
        {
        }

        public TryGoOfflineException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
