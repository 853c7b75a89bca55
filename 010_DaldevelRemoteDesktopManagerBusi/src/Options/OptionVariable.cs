/*
 * An option type with no members, so its instances carry no data.
 */
namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public class OptionVariable
    {
    }
}
