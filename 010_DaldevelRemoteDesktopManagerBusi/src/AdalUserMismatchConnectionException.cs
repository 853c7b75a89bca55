using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The Azure sign-in returned another user than the one the data source asked for.
    /// </summary>
    public class AdalUserMismatchConnectionException : Exception
    {
        public AdalUserMismatchConnectionException(string requestedUser, string returnedUser) : base($"Signed in as {returnedUser} instead of {requestedUser}.")
        {
            RequestedUser = requestedUser;
            ReturnedUser = returnedUser;
        }

        public string RequestedUser { get; }

        public string ReturnedUser { get; }
    }
}
