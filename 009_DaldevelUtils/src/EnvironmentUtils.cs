/*
 * Exposes the current machine name and user name from Environment.
 */
namespace Daldevel.Utils
{
    public static class EnvironmentUtils
    {
        public static string MachineName => Environment.MachineName;

        public static string UserName => Environment.UserName;
    }
}
