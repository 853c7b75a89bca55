/*
 * Exposes environment information as static members, mostly forwarding to System.Environment,
 * except the machine name, which comes from NSHost's localized name and is cached after the first
 * read.
 */
namespace System
{
    using Foundation;

    public static class SystemEnvironment
    {
        static string machineName;
        public static string CurrentDirectory => Environment.CurrentDirectory;
        public static int CurrentManagedThreadId => Environment.CurrentManagedThreadId;
        public static string MachineName
        {
            get
            {
                // Only null counts as missing here, so an empty localized name stays cached,
                // unlike the host name in SystemDns.
                if (machineName == null)
                {
                    machineName = NSHost.Current.LocalizedName;
                }
                return machineName;
            }
        }
        public static string NewLine => Environment.NewLine;
        public static OperatingSystem OSVersion => Environment.OSVersion;
        public static string StackTrace => Environment.StackTrace;
        public static int TickCount => Environment.TickCount;
        public static string UserDomainName => Environment.UserDomainName;
        public static string UserName => Environment.UserName;
        public static Version Version => Environment.Version;
        public static string ExpandEnvironmentVariables(string name) => Environment.ExpandEnvironmentVariables(name);
        public static string GetEnvironmentVariable(string variable) => Environment.GetEnvironmentVariable(variable);
        public static System.Collections.IDictionary GetEnvironmentVariables() => Environment.GetEnvironmentVariables();
        public static void SetEnvironmentVariable(string variable, string value) => Environment.SetEnvironmentVariable(variable, value);
        /// <summary>
        /// Enum.Parse is case-sensitive and throws on a name that is not a SpecialFolder member;
        /// for example "Personal" gives SpecialFolder.Personal.
        /// </summary>
        public static string GetFolderPath(string folder) => Environment.GetFolderPath(Enum.Parse<Environment.SpecialFolder>(folder));
    }
}
