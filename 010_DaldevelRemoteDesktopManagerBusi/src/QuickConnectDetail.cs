namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A host that quick connect opened lately, with the kind of session (or template) it was opened with.
    /// </summary>
    public class QuickConnectDetail
    {
        public QuickConnectDetail()
        {
        }

        public QuickConnectDetail(string host, string quickConnectType)
        {
            Host = host;
            QuickConnectType = quickConnectType;
        }

        public string Host { get; set; }

        public string QuickConnectType { get; set; }
    }
}
