namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A favourite folder, as the favourite folder list keeps it.
    /// </summary>
    public class FavoriteFolder : ICustomConnectionFolder
    {
        public string Name { get; set; }

        public string Group { get; set; }

        public List<string> IDs { get; set; } = new List<string>();
    }
}
