// Stand-in for macOS's Foundation framework(host): user defaults (kept in memory), threads and run loops.
// Only the members that the project's files call.
namespace Foundation
{
	public class NSUserDefaults : NSObject
	{
		readonly Dictionary<string, NSObject> values = new();

		public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults();

		public NSDictionary ToDictionary()
		{
			var dictionary = new NSDictionary();
			lock (values)
				foreach (var pair in values)
					dictionary.SetObject(pair.Value, new NSString(pair.Key));
			return dictionary;
		}

		public bool BoolForKey(string key)
		{
			lock (values)
				return values.TryGetValue(key, out var value) && value is NSNumber number && number.DoubleValue != 0;
		}

		public string StringForKey(string key)
		{
			lock (values)
				return values.TryGetValue(key, out var value) ? value?.ToString() : null;
		}

		public void SetString(string value, string key)
		{
			lock (values)
				values[key] = new NSString(value);
		}

		public void SetValueForKey(NSObject value, NSString key)
		{
			lock (values)
				values[key.ToString()] = value;
		}

		public void RemoveObject(string key)
		{
			lock (values)
				values.Remove(key);
		}
	}

	public class NSRunLoop : NSObject
	{
		public static NSRunLoop Current => new NSRunLoop();

		/// <summary>Nothing is scheduled on the loop here: it waits until the date and reports that it ran.</summary>
		public bool RunUntil(NSRunLoopMode mode, NSDate date)
		{
			var wait = date.Value - DateTime.UtcNow;
			if (wait > TimeSpan.Zero)
				Thread.Sleep(wait);
			return true;
		}
	}

	public enum NSRunLoopMode
	{
		Default
	}
}
