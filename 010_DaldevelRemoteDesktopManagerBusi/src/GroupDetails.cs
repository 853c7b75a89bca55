namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The folder part of an entry: its kind.
    /// </summary>
    public class GroupDetails
    {
        /// <summary>
        /// A free-text sub-type kept beside GroupType; it stays null until set.
        /// </summary>
        public string ConnectionSubType { get; set; }

        public GroupConnectionType GroupType { get; set; }
    

        /// <summary>
        /// The folder holds credential entries only.
        /// </summary>
        public bool IsCredendialOnly { get; set; }
    }
}
