// Stand-in for macOS's UserNotifications framework (host): the notification centre keeps the requests it is given (the
// notifications shown to the user) and calls each completion handler with no error. Only the members that the project's
// files call.
using Foundation;

namespace UserNotifications
{
	public class UNUserNotificationCenter : NSObject
	{
		readonly List<UNNotificationRequest> requests = new();

		public static UNUserNotificationCenter Current { get; } = new UNUserNotificationCenter();

		public UNNotificationRequest[] DeliveredRequests
		{
			get
			{
				lock (requests)
					return requests.ToArray();
			}
		}

		public void AddNotificationRequest(UNNotificationRequest request, Action<NSError> completionHandler)
		{
			lock (requests)
				requests.Add(request);
			completionHandler?.Invoke(null);
		}
	}

	public class UNMutableNotificationContent : NSObject
	{
		public string Title { get; set; }

		public string Body { get; set; }
	}

	public class UNNotificationRequest : NSObject
	{
		public string Identifier { get; private set; }

		public UNMutableNotificationContent Content { get; private set; }

		public static UNNotificationRequest FromIdentifier(string identifier, UNMutableNotificationContent content, NSObject trigger)
			=> new UNNotificationRequest { Identifier = identifier, Content = content };
	}
}
