// Stand-in for Cocoa distributed objects in macOS's Foundation (host): NSConnection registers its root object under a
// name (a Unix domain socket of that name in the temporary folder, this machine's name server) and serves each client
// on a thread of its own; a root proxy (NSDistantObject) sends each message, by selector, to the registered object in
// whichever process registered it, waits for the reply and raises what the object raised. Arguments and results go by
// copy: numbers, strings, NSString, NSNumber, dictionaries of these. Only the members that the project's files call.
using System.Net.Sockets;
using System.Runtime.InteropServices;
using ObjCRuntime;

namespace Foundation
{
	public class NSPort : NSObject
	{
		public static NSPort Create() => new NSPort();
	}

	public class NSConnection : NSObject
	{
		Socket listener;
		string path;
		PosixSignalRegistration terminated;

		public NSObject RootObject { get; set; }

		public double ReplyTimeout { get; set; }

		public double RequestTimeout { get; set; }

		public static NSConnection Create(NSPort receivePort, NSPort sendPort) => new NSConnection();

		static string PathOf(string name) => Path.Combine(Path.GetTempPath(), name);

		/// <summary>Registers the root object under the name; false if the name is taken.</summary>
		public bool RegisterName(string name)
		{
			try {
				listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
				listener.Bind(new UnixDomainSocketEndPoint(path = PathOf(name)));
				listener.Listen();
				// A name lives as long as its process.
				AppDomain.CurrentDomain.ProcessExit += (sender, e) => Invalidate();
				terminated = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => Invalidate());
				return true;
			} catch (SocketException) {
				path = null;
				return false;
			}
		}

		public void RunInNewThread() => new Thread(Accept) { IsBackground = true }.Start();

		void Accept()
		{
			try {
				while (true) {
					var client = listener.Accept();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			} catch (Exception e) when (e is SocketException or ObjectDisposedException) {
			}
		}

		void Serve(Socket client)
		{
			using var stream = new NetworkStream(client, true);
			var reader = new BinaryReader(stream);
			try {
				while (true) {
					var selector = (string)Wire.Read(reader);
					var args = (object[])Wire.Read(reader);
					object reply;
					try {
						reply = new object[] { true, RootObject.Perform(selector, args) };
					} catch (Exception e) {
						var exception = NSException.From(e);
						reply = new object[] { false, new object[] { exception.Name, exception.Reason, exception.CallStackSymbols } };
					}
					Wire.Send(stream, reply);
				}
			} catch (IOException) {
				// The client went away.
			}
		}

		public void Invalidate()
		{
			listener?.Dispose();
			terminated?.Dispose();
			if (path != null)
				File.Delete(path);
		}

		/// <summary>A proxy of the object registered under the name, as a T; null if nothing is registered.</summary>
		public static T GetRootProxy<T>(string name, string hostName) where T : NSObject
		{
			NetworkStream Connect()
			{
				var socket = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
				socket.Connect(new UnixDomainSocketEndPoint(PathOf(name)));
				return new NetworkStream(socket, true);
			}
			try {
				return Runtime.GetNSObject<T>((IntPtr)new NSDistantObject(Connect).Handle);
			} catch (SocketException) {
				return null;
			}
		}
	}

	/// <summary>
	/// The proxy of an object in another process. A message waits for its reply on the proxy's connection; one sent while
	/// another is under way (from a callback of the object, or from another thread) goes over a connection of its own.
	/// </summary>
	public class NSDistantObject : NSObject
	{
		readonly Func<NetworkStream> connect;
		readonly NetworkStream stream;

		internal NSDistantObject(Func<NetworkStream> connect)
		{
			this.connect = connect;
			stream = connect();
		}

		protected internal override object ForwardInvocation(string selector, object[] args)
		{
			if (!Monitor.TryEnter(stream)) {
				using var other = connect();
				return Call(other, selector, args);
			}
			try {
				return Call(stream, selector, args);
			} finally {
				Monitor.Exit(stream);
			}
		}

		static object Call(NetworkStream stream, string selector, object[] args)
		{
			object[] reply;
			try {
				Wire.Send(stream, selector, args);
				reply = (object[])Wire.Read(new BinaryReader(stream));
			} catch (Exception e) when (e is IOException or SocketException) {
				throw new ObjCException(new NSException("NSInvalidReceivePortException", "connection went invalid while waiting for a reply", null));
			}
			if ((bool)reply[0])
				return reply[1];
			var thrown = (object[])reply[1];
			throw new ObjCException(new NSException((string)thrown[0], (string)thrown[1], null) { CallStackSymbols = (string[])thrown[2] });
		}
	}

	/// <summary>The encoding of messages and replies: a tag, then the value.</summary>
	static class Wire
	{
		public static void Send(Stream stream, params object[] values)
		{
			var buffer = new MemoryStream();
			var writer = new BinaryWriter(buffer);
			foreach (var value in values)
				Write(writer, value);
			buffer.WriteTo(stream);
		}

		static void Write(BinaryWriter writer, object value)
		{
			switch (value) {
			case null:
				writer.Write((byte)0);
				break;
			case bool flag:
				writer.Write((byte)1);
				writer.Write(flag);
				break;
			case ulong number:
				writer.Write((byte)3);
				writer.Write(number);
				break;
			case Enum or sbyte or byte or short or ushort or int or uint or long:
				writer.Write((byte)2);
				writer.Write(Convert.ToInt64(value));
				break;
			case string text:
				writer.Write((byte)4);
				writer.Write(text);
				break;
			case NSString text:
				writer.Write((byte)5);
				writer.Write(text.ToString());
				break;
			case NSNumber number:
				writer.Write((byte)6);
				writer.Write(number.DoubleValue);
				break;
			case NSDictionary dictionary:
				var pairs = dictionary.Pairs.ToArray();
				writer.Write((byte)7);
				writer.Write(pairs.Length);
				foreach (var pair in pairs) {
					Write(writer, pair.Key);
					Write(writer, pair.Value);
				}
				break;
			case Array items:
				if (value is string[])
					writer.Write((byte)9);
				writer.Write((byte)8);
				writer.Write(items.Length);
				foreach (var item in items)
					Write(writer, item);
				break;
			default:
				throw new ObjCException(new NSException("NSInvalidArgumentException", $"{value.GetType().Name} cannot be sent by copy", null));
			}
		}

		public static object Read(BinaryReader reader)
		{
			switch (reader.ReadByte()) {
			case 0:
				return null;
			case 1:
				return reader.ReadBoolean();
			case 2:
				return reader.ReadInt64();
			case 3:
				return reader.ReadUInt64();
			case 4:
				return reader.ReadString();
			case 5:
				return new NSString(reader.ReadString());
			case 6:
				return new NSNumber(reader.ReadDouble());
			case 7:
				var dictionary = new NSMutableDictionary();
				for (var count = reader.ReadInt32(); count > 0; count--)
					dictionary.Add((NSObject)Read(reader), (NSObject)Read(reader));
				return dictionary;
			case 8:
				var items = new object[reader.ReadInt32()];
				for (var i = 0; i < items.Length; i++)
					items[i] = Read(reader);
				return items;
			default:
				return ((object[])Read(reader)).Cast<string>().ToArray();
			}
		}
	}
}
