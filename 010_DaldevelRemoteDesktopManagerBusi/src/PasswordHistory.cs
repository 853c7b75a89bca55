using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A password that an entry had before, and when it was replaced.
    /// </summary>
    public class PasswordHistory
    {
        public string Password { get; set; }

        public string UserName { get; set; }

        public DateTime ModifiedDateTime { get; set; }
    }
}
