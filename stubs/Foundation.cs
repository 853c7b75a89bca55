// Stand-in for macOS's Foundation framework(host): plain objects that store values and read them back.
// Only the members that the project's files call.
using System.Net;

namespace Foundation
{
	public class NSObject : IDisposable
	{
		public void InvokeOnMainThread(Action action) => action();

		public virtual void Dispose()
		{
		}
	}

	public class NSString : NSObject
	{
		readonly string value;

		public NSString(string value) => this.value = value;

		public override string ToString() => value;

		public override bool Equals(object obj) => obj is NSString other && other.value == value;

		public override int GetHashCode() => value?.GetHashCode() ?? 0;
	}

	public class NSNumber : NSObject
	{
		public NSNumber(double value) => DoubleValue = value;

		public double DoubleValue { get; }

		public static NSNumber FromBoolean(bool value) => new NSNumber(value ? 1 : 0);

		public override string ToString() => DoubleValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public class NSData : NSObject
	{
		readonly byte[] bytes;

		NSData(byte[] bytes) => this.bytes = bytes;

		public ulong Length =>(ulong)bytes.Length;

		public static NSData FromArray(byte[] bytes) => new NSData((byte[])bytes.Clone());

		public Stream AsStream() => new MemoryStream(bytes, false);

		public byte[] ToArray() =>(byte[])bytes.Clone();
	}

	public class NSDictionary : NSObject
	{
		readonly Dictionary<NSObject, NSObject> values = new();

		public NSDictionary()
		{
		}

		public static NSDictionary FromObjectAndKey(NSObject obj, NSObject key)
		{
			var dictionary = new NSDictionary();
			dictionary.values[key] = obj;
			return dictionary;
		}

		public NSObject ObjectForKey(NSObject key) => values.TryGetValue(key, out var value) ? value : null;

		internal void SetObjectForKey(NSObject obj, NSObject key) => values[key] = obj;
	}

	/// <summary>This machine's names, as the system reports them.</summary>
	public class NSHost : NSObject
	{
		public static NSHost Current => new NSHost();

		public string Name => Dns.GetHostName();

		public string[] Names
		{
			get {
				var name = Dns.GetHostName();
				try {
					var entry = Dns.GetHostEntry(name);
					return new[] { entry.HostName }.Concat(entry.Aliases).Append(name).Distinct().ToArray();
				} catch (Exception) {
					return new[] { name };
				}
			}
		}

		public string LocalizedName => Environment.MachineName;
	}
}
