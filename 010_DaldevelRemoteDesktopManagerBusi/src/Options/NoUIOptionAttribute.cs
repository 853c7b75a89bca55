/*
 * Declares a marker attribute with no members that only properties may carry.
 */
namespace Daldevel.RemoteDesktopManager.Business.Options
{
    [AttributeUsage(AttributeTargets.Property)]
    public class NoUIOptionAttribute : Attribute
    {
    }
}
