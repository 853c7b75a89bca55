using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>
/// Provides functionality for validation and execution of sub-connections.
/// </summary>
public static class SubConnectionManager
{
    /// <summary>
    /// Determines whether sub-connections are supported based on the data source settings.
    /// </summary>
    /// <param name="engine">The instance of the connection engine associated with this instance.</param>
    /// <returns>
    /// Returns true if sub-connections are supported; otherwise, false.
    /// </returns>
    public static bool IsSupported(ConnectionEngine? engine = null)
    {
        // With no engine given, the data source engine's settings decide.
        engine ??= EngineCurrencyManager.DataSourceEngine;

        // Only an explicit False disables sub-connections. True, an unset value, and any other
        // value all allow them.
        return engine.DataSourceSettings.AllowSubConnection switch
        {
            DefaultBoolean.True => true,
            DefaultBoolean.False => false,
            _ => true
        };
    }
    
}
