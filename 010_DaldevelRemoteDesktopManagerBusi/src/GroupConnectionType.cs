namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of a folder: a plain one, or one that stands for something (a company, a server, a database...).
    /// </summary>
    public enum GroupConnectionType
    {
        Unknown,
        Normal,
        Company,
        Customer,
        Database,
        Device,
        Domain,
        Identity,
        Printer,
        Server,
        Site,
        Software,
        SqlServer,
        Team,
        Workstation
    }
}
