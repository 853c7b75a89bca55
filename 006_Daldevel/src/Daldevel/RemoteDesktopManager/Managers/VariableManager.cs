using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Replaces the variables written in a value (%NAME% of the environment, ~ for the home folder).
    /// </summary>
    public static class VariableManager
    {
        public static string ExpandVariables(ConnectionEngine engine, string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            value = Environment.ExpandEnvironmentVariables(value);

            if (value == "~" || value.StartsWith("~/"))
                value = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + value.Substring(1);

            return value;
        }
    }
}
