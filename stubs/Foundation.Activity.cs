// Stand-in for macOS's Foundation framework (host): a user activity handed over by the system (its user info), errors,
// dates and the null object. Only the members that the project's files call.
namespace Foundation
{
	public class NSUserActivity : NSObject
	{
		public NSUserActivity(string activityType)
		{
			ActivityType = activityType;
		}

		public string ActivityType { get; }

		public NSDictionary UserInfo { get; set; }
	}

	public class NSNull : NSObject
	{
		public static NSNull Null { get; } = new NSNull();
	}

	public class NSDate : NSObject
	{
		public NSDate(DateTime value)
		{
			Value = value;
		}

		public DateTime Value { get; }

		public static NSDate DistantFuture { get; } = new NSDate(new DateTime(4001, 1, 1, 0, 0, 0, DateTimeKind.Utc));
	}
}
