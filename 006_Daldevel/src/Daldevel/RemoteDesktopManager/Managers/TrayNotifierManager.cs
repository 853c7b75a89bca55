using System;
using Daldevel.Drawing;
using UserNotifications;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The application's notifications in the system's notification centre.
    /// </summary>
    public static class TrayNotifierManager
    {
        /// <summary>
        /// Runs what the notification's button does.
        /// </summary>
        public static void ExecuteNotificationAction(NotificationAction action)
        {
            action?.Action?.Invoke();
        }

        /// <summary>
        /// Tells the user, while the copy is not registered, what its licence is (no trial days unless the licence server issued them).
        /// </summary>
        public static void NotifyTrial()
        {
            if (RegistrationManager.IsTrial)
            {
                ShowStatusToolTip(ApplicationManager.Descriptor.ApplicationName, RegistrationManager.GetExpirationLabel(), ImageResources.ApplicationLarge);
            }
        }

        /// <summary>
        /// Shows a notification; one about credentials does not say them, only the entry's title.
        /// </summary>
        public static void ShowStatusToolTip(string title, string message, Image image, bool isCredentials = false)
        {
            var content = new UNMutableNotificationContent { Title = title, Body = message };
            UNUserNotificationCenter.Current.AddNotificationRequest(UNNotificationRequest.FromIdentifier(Guid.NewGuid().ToString(), content, null), error =>
            {
                if (error != null)
                {
                    LogManager.LogSilentError(error.LocalizedDescription);
                }
            });
        }
    }
}
