using System;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// A button of a notification: what it does.
    /// </summary>
    public class NotificationAction
    {
        public NotificationAction(Action action)
        {
            Action = action;
        }

        public Action Action { get; }
    }
}
