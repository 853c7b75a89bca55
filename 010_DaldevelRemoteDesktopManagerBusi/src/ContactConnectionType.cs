/*
 * The kinds of contact that each contact descriptor is built for.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum ContactConnectionType
    {
        Default,
        Unknown,
        Employee,
        Company,
        Customer,
        Team,
        Supplier,
        Family,
        Support,
        Site
    }
}
