namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of an X2Go session.
    /// </summary>
    public class X2GoConfiguration : BaseAddOnConfiguration<X2GoConfiguration>
    {
        public bool CloseOnDisconnect { get; set; }

        public string SessionID { get; set; }

        public string UserName { get; set; }
    }
}
