/*
 * The protocol of a port knock; TCP is the zero, default value.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum PortKnockProtocol
    {
        TCP,
        UDP
    }
}
