namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the entries of an XML import become: web sites or credentials.
    /// </summary>
    public enum XmlTransferType
    {
        Website,
        Credentials
    }
}
