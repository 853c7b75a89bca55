using System;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// A button of a notification: its title and what it does.
    /// </summary>
    public class NotificationAction
    {
        public NotificationAction(string title, Action action)
        {
            Title = title;
            Action = action;
        }

        public string Title { get; }

        public Action Action { get; }
    }
}
