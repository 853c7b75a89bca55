namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An entry's information fields; a hidden custom field holds sensitive data.
    /// </summary>
    public class ConnectionMetaInformation
    {
        public string CustomField1Value { get; set; }

        public bool CustomField1Hidden { get; set; }
    }
}
