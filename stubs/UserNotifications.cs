// Stand-in for macOS's UserNotifications framework (host): the namespace that the files import, with its
// notification centre (no file calls a member yet).
using Foundation;

namespace UserNotifications
{
	public class UNUserNotificationCenter : NSObject
	{
	}
}
