using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The app's actions as the managers call them: without a window the options are not shown, only named.
    /// </summary>
    public static class ActionService
    {
        public static void ShowOptions(OptionPanel panel)
        {
            Console.Error.WriteLine("Options: " + panel);
        }

        /// <summary>
        /// The password to type: the entries' passwords are decrypted when the data source loads them, so the value is
        /// the password itself.
        /// </summary>
        public static string ResolveSensitiveOrPassword(ConnectionEngine engine, string password)
        {
            return password;
        }

        /// <summary>
        /// Makes the entry's passwords readable: the entries of the data sources here keep theirs as they were saved.
        /// </summary>
        public static void ResolvePasswords(ConnectionEngine engine, Connection connection, OpenConnectionParameter openConnectionParameter = null)
        {
        }
    }
}
