using System.ComponentModel;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Entities;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The settings that a data source shares with all its users, read by name.
    /// </summary>
    public static class SharedSettingsManager
    {
        public static string GetValue(ConnectionEngine engine, string name, UserEntity user = null)
        {
            return engine.SharedSettings.TryGetValue(name, out var value) ? value : null;
        }

        public static T GetValue<T>(ConnectionEngine engine, string name, UserEntity user = null)
        {
            var value = GetValue(engine, name, user);
            return value == null ? default : (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
        }
    }
}
