/*
 * How a search criterion compares an entry's value with its text.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum SearchItemOperator
    {
        Contains,
        Equals,
        StartsWith,
        EndsWith,
        DoesNotContain
    }
}
