namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IActiveDirectoryService
    {
        /// <summary>
        /// The object classes of the directory's containers.
        /// </summary>
        static readonly string[] containers = { "organizationalUnit", "group", "container" };

        enum SearchScope
        {
            BASE,
            SUBTREE
        }
    }
}
