namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    public class UserEntity
    {
        public string UserID { get; set; }

        public UserSecurityEntity UserSecurity { get; set; }
    }
}
