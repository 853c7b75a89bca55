// Stand-in for macOS's AppleScript (host: NSAppleScript, osascript): nothing runs here. Each script that the app asks
// to run is reported in Executed; its reply is the one the run gives for it (Reply), else the script fails with an
// error saying that AppleScript does not run here. Only the members that the project's files call.
namespace Foundation
{
	public class NSAppleScript : NSObject
	{
		readonly string source;

		public NSAppleScript(string source) => this.source = source;

		/// <summary>The scripts asked to run, in order.</summary>
		public static List<string> Executed { get; } = new();

		/// <summary>The reply that the run gives to a script (null: the script fails).</summary>
		public static Func<string, NSAppleEventDescriptor> Reply { get; set; }

		public NSAppleEventDescriptor ExecuteAndReturnError(out NSDictionary errorInfo)
		{
			lock (Executed)
				Executed.Add(source);
			var reply = Reply?.Invoke(source);
			errorInfo = reply == null
				? NSDictionary.FromObjectsAndKeys(new NSObject[] { new NSString("AppleScript does not run here."), new NSString("AppleScript does not run here.") },
					new NSObject[] { FoundationConstants.NSAppleScriptErrorMessage, FoundationConstants.NSAppleScriptErrorBriefMessage })
				: null;
			return reply;
		}
	}

	public class NSAppleEventDescriptor : NSObject
	{
		public bool BooleanValue { get; private init; }

		public int Int32Value { get; private init; }

		public string StringValue { get; private init; }

		NSAppleEventDescriptor[] items = [];

		/// <summary>The items of a list (none for a single value).</summary>
		public int NumberOfItems => items.Length;

		/// <summary>The item at a 1-based index.</summary>
		public NSAppleEventDescriptor DescriptorAtIndex(int index) => items[index - 1];

		public static NSAppleEventDescriptor FromList(params NSAppleEventDescriptor[] items) => new() { items = items };

		public static NSAppleEventDescriptor FromBoolean(bool value) => new() { BooleanValue = value, Int32Value = value ? 1 : 0, StringValue = value ? "true" : "false" };

		public static NSAppleEventDescriptor FromString(string value) => new() { StringValue = value };
	}

	public static class FoundationConstants
	{
		public static readonly NSString NSAppleScriptErrorMessage = new("NSAppleScriptErrorMessage");

		public static readonly NSString NSAppleScriptErrorBriefMessage = new("NSAppleScriptErrorBriefMessage");

		public static readonly NSString NSAppleScriptErrorNumber = new("NSAppleScriptErrorNumber");

		public static readonly NSString NSAppleScriptErrorRange = new("NSAppleScriptErrorRange");
	}
}
