// Stand-in for macOS's Objective-C runtime (host): a handle names a managed object and a selector names a method.
// A message sent to a handle calls the receiver's member that carries the selector's [Export]; a receiver without one
// forwards the message (a distant object sends it to another process, a native class of the stand-in does its own work).
// API.Messaging takes the role of the binding's trampolines into libobjc. Only the members that the project's files call.
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Foundation;
using ObjCRuntime;

namespace ObjCRuntime
{
	public interface INativeObject
	{
		NativeHandle Handle { get; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class PreserveAttribute : Attribute
	{
		public bool Conditional { get; set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class NullAllowedAttribute : Attribute
	{
	}

	/// <summary>A selector's handle is its place in the table of names.</summary>
	public class Selector
	{
		static readonly List<string> names = new();

		public Selector(string name) => Name = name;

		public string Name { get; }

		public static IntPtr GetHandle(string name)
		{
			lock (names) {
				if (!names.Contains(name))
					names.Add(name);
				return names.IndexOf(name) + 1;
			}
		}

		internal static string GetName(IntPtr handle)
		{
			lock (names)
				return names[(int)handle - 1];
		}
	}

	public static class Class
	{
		/// <summary>The native classes that the stand-in implements, by name: allocating a binding of one makes its object.</summary>
		internal static readonly Dictionary<string, Func<NSObject>> Native = new() {
			["ModernRDMClientWrapper"] = () => new Daldevel.FreeRDP.Wrapper.Native.ClientWrapper(),
			["ModernFreeRDPClientWrapper"] = () => new Daldevel.FreeRDP.Wrapper.Native.ClientWrapper(),
		};

		/// <summary>
		/// Class handles come from the selector table. A class and a selector of the same name
		/// therefore share a handle, and an unknown class name still gets one, whereas
		/// objc_getClass answers nil for a class it does not know.
		/// </summary>
		public static IntPtr GetHandle(string name) => Selector.GetHandle(name);
	}

	/// <summary>An Objective-C exception raised to managed code.</summary>
	public class ObjCException : Exception
	{
		public ObjCException(NSException exception) : base($"{exception.Name}: {exception.Reason}") => NSException = exception;

		public NSException NSException { get; }
	}

	/// <summary>A pointer argument that the callee writes an object to (NSException **).</summary>
	internal sealed class Reference
	{
		public NSObject Value;
	}

	public static partial class Runtime
	{
		/// <summary>The object behind the handle; a binding of type T wraps a handle whose object is not a T.</summary>
		public static T GetNSObject<T>(IntPtr handle) where T : NSObject
		{
			var target = GetNSObject(handle);
			return target is null or T ? (T)target
				: (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, [new NativeHandle(handle)], null);
		}

		public static T GetNSObject<T>(IntPtr handle, IntPtr selector, RuntimeMethodHandle method, bool evenInFinalizerQueue) where T : NSObject => GetNSObject<T>(handle);

		/// <summary>The native object behind the handle (objects here are all NSObjects); owns has no retain to take over.</summary>
		public static T GetINativeObject<T>(IntPtr handle, bool owns) where T : class, INativeObject => GetNSObject(handle) as T;

		public static IntPtr AllocGCHandle(object value) => GCHandle.ToIntPtr(GCHandle.Alloc(value));

		// Nothing native is retained by the stand-in.
		public static void TryReleaseINativeObject(INativeObject obj)
		{
		}

		/// <summary>objc_msgSend: a message to nil answers nil.</summary>
		internal static object Send(NativeHandle receiver, IntPtr selector, object[] args) => GetNSObject((IntPtr)receiver)?.Perform(Selector.GetName(selector), args);
	}
}

namespace Foundation
{
	public partial class NSObject : INativeObject
	{
		static readonly ConcurrentDictionary<(Type, string), MemberInfo> exported = new();
		NativeHandle handle;

		/// <summary>
		/// No native object is allocated or initialized here, unlike the platform's NSObject
		/// constructor. The handle is only made when Handle is first read.
		/// </summary>
		public NSObject()
		{
		}

		/// <summary>Allocates the native object: a binding of a native class that the stand-in implements gets that class's object.</summary>
		protected NSObject(NSObjectFlag x)
		{
			var register = GetType().GetCustomAttribute<RegisterAttribute>(false);
			if (register is { IsWrapper: true } && Class.Native.TryGetValue(register.Name, out var create))
				handle = create().Handle;
		}

		protected NSObject(NativeHandle handle) => this.handle = handle;

		public NativeHandle Handle
		{
			get {
				lock (exported)
					return handle.Handle != IntPtr.Zero ? handle : handle = GCHandle.ToIntPtr(GCHandle.Alloc(this));
			}
		}

		/// <summary>
		/// This is the object's own handle, whereas the platform's SuperHandle points at a
		/// structure that names the superclass.
		/// </summary>
		public NativeHandle SuperHandle => Handle;

		protected internal bool IsDirectBinding { get; set; }

		protected void InitializeHandle(NativeHandle handle, string initSelector) => this.handle = handle;

		/// <summary>Runs a message: the member exported under the selector, else the receiver's forwarding.</summary>
		internal object Perform(string selector, object[] args)
		{
			var member = ExportedMember(GetType(), selector);
			var method = member as MethodInfo ?? (member as PropertyInfo)?.GetMethod;
			if (method is null)
				return ForwardInvocation(selector, args);
			try {
				return method.Invoke(this, method.GetParameters().Select((p, i) => Coerce(args[i], p.ParameterType)).ToArray());
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Throw(e.InnerException);
				throw;
			}
		}

		protected internal virtual object ForwardInvocation(string selector, object[] args)
			=> throw new ObjCException(new NSException("NSInvalidArgumentException", $"-[{GetType().Name} {selector}]: unrecognized selector sent to instance", null));

		/// <summary>The method or property of the type (or of a base type) that carries the selector's [Export]; null if none.</summary>
		internal static MemberInfo ExportedMember(Type type, string selector) => exported.GetOrAdd((type, selector), key => FindExported(key.Item1, key.Item2));

		static MemberInfo FindExported(Type type, string selector)
		{
			for (; type != null; type = type.BaseType)
				foreach (var member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (member is MethodInfo or PropertyInfo && member.GetCustomAttribute<ExportAttribute>()?.Selector == selector)
						return member;
			return null;
		}

		static object Coerce(object value, Type type) => value switch {
			null => type.IsValueType ? Activator.CreateInstance(type) : null,
			_ when type.IsInstanceOfType(value) => value,
			NSString text when type == typeof(string) => text.ToString(),
			_ when type.IsEnum => Enum.ToObject(type, value),
			_ => Convert.ChangeType(value, type),
		};
	}

	public interface INSObjectFactory
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) => Name = name;

		public RegisterAttribute(string name, bool isWrapper) : this(name) => IsWrapper = isWrapper;

		public string Name { get; }

		public bool IsWrapper { get; }
	}

	public class NSException : NSObject
	{
		/// <summary>
		/// userInfo is discarded, whereas Foundation keeps it as the exception's UserInfo.
		/// </summary>
		public NSException(string name, string reason, NSDictionary userInfo)
		{
			Name = name;
			Reason = reason;
		}

		public string Name { get; }

		public string Reason { get; }

		public string[] CallStackSymbols { get; internal set; }

		/// <summary>What a managed exception becomes when it crosses into Objective-C: its type's name and its message.</summary>
		internal static NSException From(Exception e) => e is ObjCException raised ? raised.NSException
			: new NSException(e.GetType().FullName, e.Message, null) { CallStackSymbols = e.StackTrace?.Split('\n') };
	}

	public partial class NSDictionary
	{
		internal IEnumerable<KeyValuePair<NSObject, NSObject>> Pairs => values;

		public NSObject ValueForKey(NSString key) => ObjectForKey(key);
	}
}

namespace CoreFoundation
{
	public partial class CFString
	{
		/// <summary>
		/// The result is a GCHandle to a managed NSString, not a native CFString, and ReleaseNative
		/// frees that handle where the platform would release the CFString.
		/// </summary>
		public static IntPtr CreateNative(string value) => value is null ? IntPtr.Zero : Runtime.AllocGCHandle(new NSString(value));

		public static void ReleaseNative(IntPtr handle)
		{
			if (handle != IntPtr.Zero)
				GCHandle.FromIntPtr(handle).Free();
		}

		public static string FromHandle(IntPtr handle) => Runtime.GetNSObject(handle)?.ToString();

		public static string FromHandle(NativeHandle handle) => FromHandle((IntPtr)handle);
	}
}

/// <summary>The binding's handle of an argument that must not be null.</summary>
public static class NativeObjectExtensions
{
	public static IntPtr GetNonNullHandle(this INativeObject self, string argumentName)
		=> self is null ? throw new ArgumentNullException(argumentName) : (IntPtr)self.Handle;
}

namespace API
{
	/// <summary>
	/// The binding's trampolines (objc_msgSend with the argument types in the name): object arguments are handles,
	/// a trailing ref IntPtr receives the exception that the receiver hands back.
	/// </summary>
	public static class Messaging
	{
		static object Send(NativeHandle receiver, IntPtr selector, ref IntPtr exception, params object[] args)
		{
			var thrown = new Reference();
			var result = Runtime.Send(receiver, selector, [.. args, thrown]);
			exception = ToHandle(thrown.Value);
			return result;
		}

		static IntPtr ToHandle(object value) => value switch {
			NSObject obj => (IntPtr)obj.Handle,
			string text => Runtime.AllocGCHandle(new NSString(text)),
			_ => IntPtr.Zero,
		};

		static T To<T>(object value) => value is null ? default : (T)Convert.ChangeType(value, typeof(T));

		static NSObject Obj(IntPtr handle) => Runtime.GetNSObject(handle);

		public static IntPtr IntPtr_objc_msgSend(NativeHandle receiver, IntPtr selector) => ToHandle(Runtime.Send(receiver, selector, []));

		/// <summary>
		/// Each Super trampoline calls the plain one, so the receiver's own exported member or
		/// forwarding runs, unlike objc_msgSendSuper, which starts the method lookup at the
		/// superclass.
		/// </summary>
		public static IntPtr IntPtr_objc_msgSendSuper(NativeHandle receiver, IntPtr selector) => IntPtr_objc_msgSend(receiver, selector);

		public static IntPtr IntPtr_objc_msgSend_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1) => ToHandle(Runtime.Send(receiver, selector, [Obj(arg1)]));

		public static IntPtr IntPtr_objc_msgSendSuper_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1) => IntPtr_objc_msgSend_IntPtr(receiver, selector, arg1);

		public static IntPtr IntPtr_objc_msgSend_ref_IntPtr(NativeHandle receiver, IntPtr selector, ref IntPtr e) => ToHandle(Send(receiver, selector, ref e));

		public static IntPtr IntPtr_objc_msgSendSuper_ref_IntPtr(NativeHandle receiver, IntPtr selector, ref IntPtr e) => IntPtr_objc_msgSend_ref_IntPtr(receiver, selector, ref e);

		public static IntPtr IntPtr_objc_msgSend_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, int arg1, ref IntPtr e) => ToHandle(Send(receiver, selector, ref e, arg1));

		public static IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3, ref IntPtr e)
			=> ToHandle(Send(receiver, selector, ref e, Obj(arg1), Obj(arg2), Obj(arg3)));

		public static IntPtr IntPtr_objc_msgSendSuper_IntPtr_IntPtr_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3, ref IntPtr e)
			=> IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr(receiver, selector, arg1, arg2, arg3, ref e);

		public static bool bool_objc_msgSend_ref_IntPtr(NativeHandle receiver, IntPtr selector, ref IntPtr e) => To<bool>(Send(receiver, selector, ref e));

		public static bool bool_objc_msgSend_Int16_ref_IntPtr(NativeHandle receiver, IntPtr selector, short arg1, ref IntPtr e) => To<bool>(Send(receiver, selector, ref e, arg1));

		public static bool bool_objc_msgSend_UInt32_ref_IntPtr(NativeHandle receiver, IntPtr selector, uint arg1, ref IntPtr e) => To<bool>(Send(receiver, selector, ref e, arg1));

		public static bool bool_objc_msgSend_UInt32_UInt32_UInt32_UInt32_ref_IntPtr(NativeHandle receiver, IntPtr selector, uint arg1, uint arg2, uint arg3, uint arg4, ref IntPtr e)
			=> To<bool>(Send(receiver, selector, ref e, arg1, arg2, arg3, arg4));

		public static bool bool_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3, ref IntPtr e)
			=> To<bool>(Send(receiver, selector, ref e, Obj(arg1), Obj(arg2), Obj(arg3)));

		public static bool bool_objc_msgSendSuper_IntPtr_IntPtr_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3, ref IntPtr e)
			=> bool_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr(receiver, selector, arg1, arg2, arg3, ref e);

		public static bool bool_objc_msgSend_UInt32_bool_bool_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, uint arg1, bool arg2, bool arg3, IntPtr arg4, ref IntPtr e)
			=> To<bool>(Send(receiver, selector, ref e, arg1, arg2, arg3, Obj(arg4)));

		public static bool bool_objc_msgSendSuper_UInt32_bool_bool_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, uint arg1, bool arg2, bool arg3, IntPtr arg4, ref IntPtr e)
			=> bool_objc_msgSend_UInt32_bool_bool_IntPtr_ref_IntPtr(receiver, selector, arg1, arg2, arg3, arg4, ref e);

		public static int int_objc_msgSend_ref_IntPtr(NativeHandle receiver, IntPtr selector, ref IntPtr e) => To<int>(Send(receiver, selector, ref e));

		public static int int_objc_msgSend_IntPtr_IntPtr_int_UInt32_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, int arg3, uint arg4, ref IntPtr e)
			=> To<int>(Send(receiver, selector, ref e, Obj(arg1), Obj(arg2), arg3, arg4));

		public static int int_objc_msgSendSuper_IntPtr_IntPtr_int_UInt32_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, int arg3, uint arg4, ref IntPtr e)
			=> int_objc_msgSend_IntPtr_IntPtr_int_UInt32_ref_IntPtr(receiver, selector, arg1, arg2, arg3, arg4, ref e);

		public static uint UInt32_objc_msgSend_ref_IntPtr(NativeHandle receiver, IntPtr selector, ref IntPtr e) => To<uint>(Send(receiver, selector, ref e));

		public static long Int64_objc_msgSend_Int64_ref_IntPtr(NativeHandle receiver, IntPtr selector, long arg1, ref IntPtr e) => To<long>(Send(receiver, selector, ref e, arg1));

		public static long Int64_objc_msgSendSuper_Int64_ref_IntPtr(NativeHandle receiver, IntPtr selector, long arg1, ref IntPtr e) => Int64_objc_msgSend_Int64_ref_IntPtr(receiver, selector, arg1, ref e);

		public static void void_objc_msgSend_ref_IntPtr(NativeHandle receiver, IntPtr selector, ref IntPtr e) => Send(receiver, selector, ref e);

		public static void void_objc_msgSendSuper_ref_IntPtr(NativeHandle receiver, IntPtr selector, ref IntPtr e) => Send(receiver, selector, ref e);

		public static void void_objc_msgSend_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, int arg1, ref IntPtr e) => Send(receiver, selector, ref e, arg1);

		public static void void_objc_msgSendSuper_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, int arg1, ref IntPtr e) => Send(receiver, selector, ref e, arg1);

		public static void void_objc_msgSend_int_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, int arg1, int arg2, ref IntPtr e) => Send(receiver, selector, ref e, arg1, arg2);

		public static void void_objc_msgSendSuper_int_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, int arg1, int arg2, ref IntPtr e) => Send(receiver, selector, ref e, arg1, arg2);

		public static void void_objc_msgSend_int_UInt32_ref_IntPtr(NativeHandle receiver, IntPtr selector, int arg1, uint arg2, ref IntPtr e) => Send(receiver, selector, ref e, arg1, arg2);

		public static void void_objc_msgSend_int_int_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, int arg1, int arg2, int arg3, ref IntPtr e) => Send(receiver, selector, ref e, arg1, arg2, arg3);

		public static void void_objc_msgSend_int_int_int_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, int arg1, int arg2, int arg3, int arg4, ref IntPtr e)
			=> Send(receiver, selector, ref e, arg1, arg2, arg3, arg4);

		public static void void_objc_msgSendSuper_int_int_int_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, int arg1, int arg2, int arg3, int arg4, ref IntPtr e)
			=> Send(receiver, selector, ref e, arg1, arg2, arg3, arg4);

		public static void void_objc_msgSend_UInt32_ref_IntPtr(NativeHandle receiver, IntPtr selector, uint arg1, ref IntPtr e) => Send(receiver, selector, ref e, arg1);

		public static void void_objc_msgSendSuper_UInt32_ref_IntPtr(NativeHandle receiver, IntPtr selector, uint arg1, ref IntPtr e) => Send(receiver, selector, ref e, arg1);

		public static void void_objc_msgSend_Int64_ref_IntPtr(NativeHandle receiver, IntPtr selector, long arg1, ref IntPtr e) => Send(receiver, selector, ref e, arg1);

		public static void void_objc_msgSendSuper_Int64_ref_IntPtr(NativeHandle receiver, IntPtr selector, long arg1, ref IntPtr e) => Send(receiver, selector, ref e, arg1);

		public static void void_objc_msgSend_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, ref IntPtr e) => Send(receiver, selector, ref e, Obj(arg1));

		public static void void_objc_msgSendSuper_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, ref IntPtr e) => Send(receiver, selector, ref e, Obj(arg1));

		public static void void_objc_msgSend_IntPtr_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, ref IntPtr e) => Send(receiver, selector, ref e, Obj(arg1), Obj(arg2));

		public static void void_objc_msgSendSuper_IntPtr_IntPtr_ref_IntPtr(NativeHandle receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, ref IntPtr e) => Send(receiver, selector, ref e, Obj(arg1), Obj(arg2));

		public static void void_objc_msgSend_UInt64_bool_IntPtr_UInt32_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, ulong arg1, bool arg2, IntPtr arg3, uint arg4, int arg5, ref IntPtr e)
			=> Send(receiver, selector, ref e, arg1, arg2, Obj(arg3), arg4, arg5);

		public static void void_objc_msgSendSuper_UInt64_bool_IntPtr_UInt32_int_ref_IntPtr(NativeHandle receiver, IntPtr selector, ulong arg1, bool arg2, IntPtr arg3, uint arg4, int arg5, ref IntPtr e)
			=> Send(receiver, selector, ref e, arg1, arg2, Obj(arg3), arg4, arg5);

		public static void void_objc_msgSend_Int64_Int64_UInt32_UInt32_UInt32_UInt32_UInt32_UInt32_ref_IntPtr(NativeHandle receiver, IntPtr selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8, ref IntPtr e)
			=> Send(receiver, selector, ref e, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);

		public static void void_objc_msgSendSuper_Int64_Int64_UInt32_UInt32_UInt32_UInt32_UInt32_UInt32_ref_IntPtr(NativeHandle receiver, IntPtr selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8, ref IntPtr e)
			=> Send(receiver, selector, ref e, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);
	}
}
