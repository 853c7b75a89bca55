/*
 * Exception type, built bare or with a message and an optional cause.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The internet cannot be reached.
    /// </summary>
    public class NoInternetException : Exception
    {
        public NoInternetException()
        {
        }

        /// <summary>
        /// innerException defaults to null, so a message alone is enough.
        /// </summary>
        public NoInternetException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
