// Stand-in for macOS's Foundation framework (host): arrays of native objects, errors and the protection space of an
// authentication challenge. Only the members that the project's files call.
using ObjCRuntime;

namespace Foundation
{
	public class NSArray : NSObject
	{
		readonly NSObject[] items;

		NSArray(NSObject[] items) => this.items = items;

		public static NSArray FromNSObjects(params NSObject[] items) => new NSArray((NSObject[])items.Clone());

		/// <summary>The array of the objects that the handles stand for.</summary>
		public static NSArray FromIntPtrs(NativeHandle[] handles) => new NSArray(handles.Select(handle => Runtime.GetNSObject(handle.Handle)).ToArray());

		public T[] ToManagedArray<T>() where T : NSObject => items.Cast<T>().ToArray();

		public nuint Count => (nuint)items.Length;

		/// <summary>The handle of the object at the index.</summary>
		public IntPtr ValueAt(nuint index) => items[index].Handle.Handle;
	}

	public class NSError : NSObject
	{
		public NSError(nint code, string localizedDescription, string localizedFailureReason = null)
		{
			Code = code;
			LocalizedDescription = localizedDescription;
			LocalizedFailureReason = localizedFailureReason;
		}

		public NSError()
		{
		}

		public nint Code { get; }

		/// <summary>
		/// Settable here and null unless given; Foundation's NSError cannot be changed once made
		/// and always has a description.
		/// </summary>
		public string LocalizedDescription { get; set; }

		public string LocalizedFailureReason { get; set; }
	}

	/// <summary>The server that asks for a client certificate, and the issuers' names (DER) that it accepts.</summary>
	public class NSUrlProtectionSpace : NSObject
	{
		public NSUrlProtectionSpace(string host, string realm, NSData[] distinguishedNames)
		{
			Host = host;
			Realm = realm;
			DistinguishedNames = distinguishedNames;
		}

		public string Host { get; }

		public string Realm { get; }

		public NSData[] DistinguishedNames { get; }
	}
}
