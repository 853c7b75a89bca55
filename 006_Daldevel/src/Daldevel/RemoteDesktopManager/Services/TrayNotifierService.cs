/*
 * Forwards notification actions, trial notices and status tooltips to the static
 * TrayNotifierManager.
 */
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class TrayNotifierService : ITrayNotifierService
    {
        public string ServiceName => "TrayNotifierService";

        public void ExecuteNotificationAction(NotificationAction action)
        {
            TrayNotifierManager.ExecuteNotificationAction(action);
        }

        public void NotifyTrial()
        {
            TrayNotifierManager.NotifyTrial();
        }

        public void ShowStatusToolTip(string title, string message, string svgName, bool isCredentials = false)
        {
            // Resolves the named image through Image.GetImageNamed, then uses the same manager
            // call as the Image overload below.
            TrayNotifierManager.ShowStatusToolTip(title, message, Image.GetImageNamed(svgName), isCredentials);
        }

        public void ShowStatusToolTip(string title, string message, Image image, bool isCredentials = false)
        {
            TrayNotifierManager.ShowStatusToolTip(title, message, image, isCredentials);
        }
    }
}
