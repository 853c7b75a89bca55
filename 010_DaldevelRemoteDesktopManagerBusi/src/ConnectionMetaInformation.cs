namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The information part of an entry; a contact keeps its kind and its password here.
    /// </summary>
    public class ConnectionMetaInformation
    {
        public string ConnectionSubType { get; set; }

        public string ContactPassword { get; set; }

        public ContactConnectionType ContactType { get; set; }
    }
}
