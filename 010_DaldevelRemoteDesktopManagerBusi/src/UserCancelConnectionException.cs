using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The user cancelled the opening of a session (a prompt it needed was not answered).
    /// </summary>
    public class UserCancelConnectionException : Exception
    {
    }
}
