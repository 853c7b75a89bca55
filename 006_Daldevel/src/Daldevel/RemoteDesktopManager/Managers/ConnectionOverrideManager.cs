namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The local overrides of entries, kept as one saved string in the sensitive options.
    /// </summary>
    public static class ConnectionOverrideManager
    {
        public static string ConnectionLocalOverridesSaverString { get; set; }

        /// <summary>
        /// Moves the local overrides that the option extension held into the sensitive options.
        /// </summary>
        public static void MigrateLocalOverrideToSensitive()
        {
            if (string.IsNullOrEmpty(OptionManager.OptionSensitive.ConnectionLocalOverrides) && !string.IsNullOrEmpty(OptionManager.OptionExtension.ConnectionLocalOverrides))
            {
                OptionManager.OptionSensitive.ConnectionLocalOverrides = OptionManager.OptionExtension.ConnectionLocalOverrides;
                OptionManager.OptionExtension.ConnectionLocalOverrides = null;
            }

            ConnectionLocalOverridesSaverString = OptionManager.OptionSensitive.ConnectionLocalOverrides;
        }
    }
}
