/*
 * Holds one environment variable as a name and its value.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class EnvironmentVariable
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
