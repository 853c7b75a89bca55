// Stand-in for macOS's Foundation framework(host): plain objects that store values and read them back.
// Only the members that the project's files call.
using System.Net;

namespace Foundation
{
	public partial class NSObject : IDisposable
	{
		/// <summary>
		/// Runs the action at once on the calling thread in this stub. In Xamarin.Mac the action is
		/// marshalled to the main thread.
		/// </summary>
		public void InvokeOnMainThread(Action action) => action();

		/// <summary>
		/// Queues the action on a thread-pool thread in this stub. In Xamarin.Mac it is queued on
		/// the main thread, so two calls may run here at the same time and in either order.
		/// </summary>
		public void BeginInvokeOnMainThread(Action action) => Task.Run(action);

		readonly Dictionary<string, (NSObject Observable, string KeyPath)> bindings = new();

		/// <summary>
		/// The text here is only the class name in angle brackets. Cocoa's NSObject description
		/// also gives the object's address.
		/// </summary>
		public virtual string Description => $"<{GetType().Name}>";


		/// <summary>Binds a property of this object to a key path of another: reads and writes of the binding go there.</summary>
		public void Bind(NSString binding, NSObject observable, string keyPath, NSDictionary options) => bindings[binding.ToString()] = (observable, keyPath);

		internal object GetBindingValue(string binding) => bindings.TryGetValue(binding, out var b) ? ValueForKeyPath(b.Observable, b.KeyPath) : null;

		internal void SetBindingValue(string binding, object value)
		{
			if (!bindings.TryGetValue(binding, out var b))
				return;
			var keys = b.KeyPath.Split('.');
			var owner = ValueForKeyPath(b.Observable, string.Join('.', keys[..^1]));
			Exported(owner, keys[^1])?.SetValue(owner, value);
		}

		/// <summary>Key-value coding: each key names an [Export]ed property or a dictionary key.</summary>
		internal static object ValueForKeyPath(object target, string keyPath)
			=> keyPath.Length == 0 ? target : keyPath.Split('.').Aggregate(target, (value, key) => value is NSDictionary dictionary ? dictionary[key] : Exported(value, key)?.GetValue(value));

		static System.Reflection.PropertyInfo Exported(object target, string key) => target == null ? null : ExportedMember(target.GetType(), key) as System.Reflection.PropertyInfo;

		// Key-value observing: nothing observes the stand-in's objects.
		public void WillChangeValue(string forKey)
		{
		}

		public void DidChangeValue(string forKey)
		{
		}

		public virtual void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	public class NSThread : NSObject
	{
		/// <summary>The process's first thread stands for the main thread.</summary>
		public static bool IsMain => Environment.CurrentManagedThreadId == 1;
	}

	public class NSString : NSObject
	{
		readonly string value;

		public NSString(string value) => this.value = value;

		public NSString(NSString value) => this.value = value?.value;

		public override string ToString() => value;

		public override string Description => value;

		public override bool Equals(object obj) => obj is NSString other && other.value == value;

		public override int GetHashCode() => value?.GetHashCode() ?? 0;

		public static explicit operator NSString(string value) => new NSString(value);
	}

	public class NSNumber : NSObject
	{
		public NSNumber(double value) => DoubleValue = value;

		public double DoubleValue { get; }

		public bool BoolValue => DoubleValue != 0;

		public static implicit operator NSNumber(int value) => new NSNumber(value);

		public static NSNumber FromInt32(int value) => new NSNumber(value);

		public static NSNumber FromBoolean(bool value) => new NSNumber(value ? 1 : 0);

		public override string ToString() => DoubleValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public partial class NSData : NSObject
	{
		readonly byte[] bytes;

		NSData(byte[] bytes) => this.bytes = bytes;

		public ulong Length =>(ulong)bytes.Length;

		public static NSData FromArray(byte[] bytes) => new NSData((byte[])bytes.Clone());

		public static NSData FromString(string value) => new NSData(System.Text.Encoding.UTF8.GetBytes(value));

		public Stream AsStream() => new MemoryStream(bytes, false);

		public byte[] ToArray() =>(byte[])bytes.Clone();
	}

	public partial class NSDictionary : NSObject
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

		public static NSDictionary FromObjectsAndKeys(NSObject[] objects, NSObject[] keys)
		{
			var dictionary = new NSDictionary();
			for (var i = 0; i < keys.Length; i++)
				dictionary.values[keys[i]] = objects[i];
			return dictionary;
		}

		public NSObject ObjectForKey(NSObject key) => values.TryGetValue(key, out var value) ? value : null;

		public NSObject this[string key] => ObjectForKey(new NSString(key));

		public bool ContainsKey(NSObject key) => values.ContainsKey(key);


		/// <summary>The string values of an XML property list's top dictionary; null when the file cannot be read.</summary>
		public static NSDictionary FromFile(string path)
		{
			try
			{
				var dict = System.Xml.Linq.XDocument.Load(path).Root?.Element("dict");
				if (dict == null)
					return null;
				var dictionary = new NSDictionary();
				foreach (var key in dict.Elements("key"))
					if (key.NextNode is System.Xml.Linq.XElement value && value.Name == "string")
						dictionary.values[new NSString(key.Value)] = new NSString(value.Value);
				return dictionary;
			}
			catch (Exception e) when (e is IOException || e is System.Xml.XmlException)
			{
				return null;
			}
		}

		internal void SetObject(NSObject obj, NSObject key) => values[key] = obj;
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

	public partial class NSMutableDictionary : NSDictionary
	{
		public void Add(NSObject key, NSObject value) => SetObject(value, key);
	}

	public class NSMutableArray<T> : NSObject, IEnumerable<T> where T : NSObject
	{
		readonly List<T> items = new();

		public T this[nuint index] => items[(int)index];

		public void Add(T obj) => items.Add(obj);

		public void AddObjects(params T[] objects) => items.AddRange(objects);

		public void RemoveAllObjects() => items.Clear();

		public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>Orders objects by the value at a key path(strings in ordinal order, numbers by value).</summary>
	public class NSSortDescriptor : NSObject
	{
		public NSSortDescriptor(string key, bool ascending)
		{
			Key = key;
			Ascending = ascending;
		}

		public string Key { get; }

		public bool Ascending { get; }

		internal int Compare(NSObject x, NSObject y)
		{
			object a = ValueForKeyPath(x, Key), b = ValueForKeyPath(y, Key);
			int order = a is NSNumber m && b is NSNumber n ? m.DoubleValue.CompareTo(n.DoubleValue) : string.CompareOrdinal(a?.ToString(), b?.ToString());
			return Ascending ? order : -order;
		}
	}

	public class NSFormatter : NSObject
	{
	}

	public class NSNumberFormatter : NSFormatter
	{
		/// <summary>
		/// Nothing in this stub checks values against Minimum or Maximum. Cocoa's NSNumberFormatter
		/// rejects input outside them.
		/// </summary>
		public NSNumber Minimum { get; set; }

		public NSNumber Maximum { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute(string selector) => Selector = selector;

		public string Selector { get; }
	}

	public class NSCoder : NSObject
	{
	}

	public class NSObjectFlag
	{
		public static readonly NSObjectFlag Empty = new();
	}
}
