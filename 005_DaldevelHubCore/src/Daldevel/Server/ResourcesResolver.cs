using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.Server.ApiWrapper.Models.Resolver
{
    /// <summary>
    /// The text of a name that the server stores as a resource key (built-in items); null when it is no known key.
    /// </summary>
    public static class ResourcesResolver
    {
        public static string GetValueFromKey(string key)
        {
            return string.IsNullOrEmpty(key) ? null : UIResources.ResourceManager.GetString(key);
        }
    }
}
