/*
 * Declares an empty options class, the type of BaseOption's Inventory property.
 */
namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public class InventoryOption
    {
    }
}
