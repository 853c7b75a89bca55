/*
 * The check-in part of a lifecycle policy: its actions and the mode they follow.
 */
using Daldevel.Server.Managers.Pam.Enums;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class PamCheckInActionInfo
    {
        public PamCheckInAction[] Actions { get; set; }

        public PamCheckInActionMode Mode { get; set; }
    }
}
