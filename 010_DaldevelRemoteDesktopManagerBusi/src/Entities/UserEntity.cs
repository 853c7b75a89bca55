/*
 * Holds a user's ID, name and security settings, and picks which name a connection log records.
 */
namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    public class UserEntity
    {
        public string UserID { get; set; }

        public UserSecurityEntity UserSecurity { get; set; }
    

        public string UserName { get; set; }

        /// <summary>
        /// The user signed in to the computer's session.
        /// </summary>
        public string CurrentLoggedUserName => Environment.UserName;

        /// <summary>
        /// The session's name wins when the type asks for it or when UserName is null or empty, so
        /// UserName "" gives Environment.UserName for any type.
        /// </summary>
        public string FormatConnectionLogUser(ConnectionLogUserType type) => type == ConnectionLogUserType.LoggedUserName || string.IsNullOrEmpty(UserName) ? CurrentLoggedUserName : UserName;
}
}
