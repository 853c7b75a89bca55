using Daldevel.RemoteDesktopManager.Services.Managers;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public partial class Option
    {
        /// <summary>
        /// Closing a quick-connect session no longer asks whether to save the entry.
        /// </summary>
        public bool QuickConnectCloseDontAskAgain { get; set; }

        /// <summary>
        /// What closing a quick-connect session does once the choice is remembered.
        /// </summary>
        public QuickConnectCloseAction QuickConnectCloseRememberedAction { get; set; }
    }
}
