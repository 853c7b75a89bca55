namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public partial class Option
    {
        /// <summary>
        /// Closing a quick-connect session no longer asks whether to save the entry.
        /// </summary>
        public bool QuickConnectCloseDontAskAgain { get; set; }
    }
}
