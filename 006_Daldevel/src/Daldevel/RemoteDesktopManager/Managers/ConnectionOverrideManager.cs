using Daldevel.RemoteDesktopManager.Business;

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

        /// <summary>
        /// This machine's overrides.
        /// </summary>
        public static BaseConnectionOverride[] ConnectionLocalOverrides => BaseConnectionOverride.FromSaverString(ConnectionLocalOverridesSaverString);

        public static void ApplyOverride(ConnectionEngine engine, Connection connection, OverrideMode mode, bool applyCredentials = true)
        {
            FindOverride(engine.Context, connection, mode)?.Apply(connection, applyCredentials);
        }

        /// <summary>
        /// Shows the overrides of the entry for editing; without a window they stay as they are.
        /// </summary>
        public static void EditConnectionOverride(ConnectionEngine engine, Connection connection, OverrideMode mode)
        {
            Kernel.UIService.EditConnectionOverride(engine, connection, mode);
        }

        public static bool HasCredentialsOverride(Connection connection, ContextSubDataSource context, OverrideMode mode = OverrideMode.Template)
        {
            return FindOverride(context, connection, mode)?.HasCredentials == true;
        }

        public static bool HasOverride(ConnectionEngine engine, Connection connection, OverrideMode mode = OverrideMode.Template)
        {
            return FindOverride(engine.Context, connection, mode) != null;
        }

        /// <summary>
        /// Keeps this machine's overrides in the sensitive options and saves them.
        /// </summary>
        public static void SetLocalConnectionOverrides(BaseConnectionOverride[] localOverrides)
        {
            ConnectionLocalOverridesSaverString = BaseConnectionOverride.ToSaverString(localOverrides);
            OptionManager.OptionSensitive.ConnectionLocalOverrides = ConnectionLocalOverridesSaverString;
            OptionManager.SaveOptionsSensitive();
        }

        private static BaseConnectionOverride FindOverride(ContextSubDataSource context, Connection connection, OverrideMode mode)
        {
            var userOverride = mode == OverrideMode.Template ? null : context.UserOverride.GetConnectionOverride(connection, mode);
            return userOverride ?? (mode == OverrideMode.Context ? null : BaseConnectionOverride.Find(ConnectionLocalOverridesSaverString, connection));
        }
    }
}
