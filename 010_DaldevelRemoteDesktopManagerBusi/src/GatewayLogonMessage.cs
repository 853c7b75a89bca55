namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A gateway logon message that the user chose to remember for an entry.
    /// </summary>
    public class GatewayLogonMessage
    {
        public string EntryID { get; set; }
    }
}
