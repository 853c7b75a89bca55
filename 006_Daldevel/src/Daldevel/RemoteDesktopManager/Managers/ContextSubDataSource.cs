namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The signed-in user of a data source (or of one of its vaults): what the user may do and the user's overrides.
    /// </summary>
    public class ContextSubDataSource
    {
        /// <summary>
        /// Passwords may be typed into sessions and tools.
        /// </summary>
        public bool AllowSendKeyPassword { get; set; }

        public Business.Entities.UserEntity User { get; set; } = new Business.Entities.UserEntity();

        /// <summary>
        /// The signed-in user administers the data source.
        /// </summary>
        public bool IsAdministrator { get; set; }

        /// <summary>
        /// The settings that the data source imposes once connected.
        /// </summary>
        public Business.DataSourceSettings DataSourceSettings { get; set; } = new Business.DataSourceSettings();

        public UserConnectionOverrides UserOverride { get; } = new UserConnectionOverrides();

        /// <summary>
        /// The data source gives each user a vault of their own.
        /// </summary>
        public bool IsUserVaultSupported { get; set; }

    

        public Business.SecurityRole Role { get; } = new Business.SecurityRole();

        public string UserInfoID => User.UserID;

        /// <summary>
        /// The user's own credentials were read from the data source once.
        /// </summary>
        public bool IsUserPersonalCredentialsLoaded { get; set; }
    }
}
