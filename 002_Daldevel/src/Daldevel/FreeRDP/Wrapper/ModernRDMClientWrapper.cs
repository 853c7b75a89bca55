/*
 * Exposes a native Objective-C class, registered under the name ModernRDMClientWrapper, to managed
 * code. Each instance method sends one fixed selector to the native object and turns the raw
 * results back into managed values. Selector handles are looked up once into static fields when
 * the type initializes, and each method sends its cached handle with this object's Handle. String
 * arguments travel as native CFString handles that a method creates right before the send and
 * releases right after it. Every callback method also passes a pointer slot that starts at zero
 * and wraps whatever the native side stores there as the out NSException. Instances come either
 * from the init or initWithClient: constructors, which create a native object, or from the handle
 * constructor and factory methods, which wrap a native object that already exists.
 */
#pragma warning disable APL0003

namespace Daldevel.FreeRDP.Wrapper {
	/// <summary>
	/// Passing true marks this managed type as standing for an existing native class of that name,
	/// so the runtime maps native instances of that class onto this type instead of defining a new
	/// native class.
	/// </summary>
	[global::Foundation.Register ("ModernRDMClientWrapper", true)]
	public class ModernRDMClientWrapper : global::Foundation.NSObject, global::Foundation.INSObjectFactory {
		/// <summary>
		/// Native class handle, resolved by its registered name once, when the type is first
		/// initialized.
		/// </summary>
		static readonly IntPtr class_ptr = global::ObjCRuntime.Class.GetHandle ("ModernRDMClientWrapper");

		/// <summary>
		/// Factory the runtime can call to wrap a native instance it meets. Preserve with
		/// Conditional keeps the member through trimming only while the type itself is kept.
		/// </summary>
		[global::ObjCRuntime.Preserve (Conditional=true)]
		public static new global::Foundation.NSObject _Xamarin_ConstructNSObject (global::ObjCRuntime.NativeHandle nativeHandle)
		{
			// The nint cast selects the handle constructor, which wraps the pointer and sends no
			// init message.
			return new global::Daldevel.FreeRDP.Wrapper.ModernRDMClientWrapper ((nint) nativeHandle);
		}

		/// <summary>
		/// Variant of the factory for callers that say whether they already own a reference to the
		/// native object.
		/// </summary>
		[global::ObjCRuntime.Preserve (Conditional=true)]
		public static global::ObjCRuntime.INativeObject _Xamarin_ConstructINativeObject (global::ObjCRuntime.NativeHandle nativeHandle, bool owns)
		{
			var ret = new global::Daldevel.FreeRDP.Wrapper.ModernRDMClientWrapper ((nint) nativeHandle);
			// When owns is true the caller already holds a reference. Releasing one here gives up
			// that reference instead of keeping it alongside the one the wrapper holds.
			if (ret is not null && owns)
				global::ObjCRuntime.Runtime.TryReleaseINativeObject (ret);
			return ret;
		}

		/// <summary>
		/// Default constructor. The flagged base constructor sets the object up without running
		/// native init, and init is then sent explicitly below.
		/// </summary>
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::Foundation.Export ("init")]
		public ModernRDMClientWrapper () : base (global::Foundation.NSObjectFlag.Empty)
		{
			IsDirectBinding = true;
			if (IsDirectBinding) {
				// init may return a different pointer from the one it was sent to. So the returned
				// pointer, not the earlier Handle, is what InitializeHandle stores, and the
				// selector name is passed along for its error reporting.
				InitializeHandle (global::API.Messaging.IntPtr_objc_msgSend (this.Handle, global::ObjCRuntime.Selector.GetHandle ("init")), "init");
			} else {
				InitializeHandle (global::API.Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, global::ObjCRuntime.Selector.GetHandle ("init")), "init");
			}
		}

		/// <summary>
		/// Constructor for subclasses that run their own native initialization. It sends no init
		/// message of its own.
		/// </summary>
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public ModernRDMClientWrapper (global::Foundation.NSObjectFlag t) : base (t)
		{
			IsDirectBinding = true;
		}

		/// <summary>
		/// Wraps an existing native object by its pointer without sending any init. Both factory
		/// methods create their instances through this constructor.
		/// </summary>
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public ModernRDMClientWrapper (nint handle) : base ((global::ObjCRuntime.NativeHandle) handle)
		{
			IsDirectBinding = true;
		}

		/// <summary>
		/// The selector string must match the Export name below exactly, because the native side
		/// dispatches by this name.
		/// </summary>
		static readonly IntPtr selInitWithClient_Handle = global::ObjCRuntime.Selector.GetHandle ("initWithClient:");
		/// <summary>
		/// Creates the native object by initializing it with client, whose handle is passed as the
		/// single argument.
		/// </summary>
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("initWithClient:")]
		public ModernRDMClientWrapper (global::Foundation.NSObject? client) : base (global::Foundation.NSObjectFlag.Empty)
		{
			// client is declared nullable, yet this call throws for null, naming the parameter, so
			// the check happens before initWithClient: is sent.
			var arg0 = client.GetNonNullHandle (nameof (client));
			IsDirectBinding = true;
			if (IsDirectBinding) {
				// As with init, the pointer that initWithClient: returns becomes this object's
				// handle.
				InitializeHandle (global::API.Messaging.IntPtr_objc_msgSend_IntPtr (this.Handle, selInitWithClient_Handle, arg0), "initWithClient:");
			} else {
				InitializeHandle (global::API.Messaging.IntPtr_objc_msgSendSuper_IntPtr (this.SuperHandle, selInitWithClient_Handle, arg0), "initWithClient:");
			}
		}

		/// <summary>
		/// Four-part selector whose last argument is the address through which the native side
		/// reports an exception.
		/// </summary>
		static readonly IntPtr selOnAuthenticationWithUsername_WithPassword_WithDomain_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onAuthenticationWithUsername:withPassword:withDomain:returnException:");
		/// <summary>
		/// Sends the three strings to the native method and returns the dictionary it hands back. A
		/// native exception comes back through the out parameter instead of being thrown.
		/// </summary>
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onAuthenticationWithUsername:withPassword:withDomain:returnException:")]
		public virtual global::Foundation.NSDictionary OnAuthentication (string? username, string? password, string? domain, out global::Foundation.NSException exception)
		{
			// The exception slot starts at zero. If the native side never writes to it, converting
			// it at the end yields a null exception.
			IntPtr arg3 = IntPtr.Zero;
			// Each CreateNative allocates a native string that must be released after the send. A
			// null string is passed as nil.
			var arg0 = CoreFoundation.CFString.CreateNative (username);
			var arg1 = CoreFoundation.CFString.CreateNative (password);
			var arg2 = CoreFoundation.CFString.CreateNative (domain);
			global::Foundation.NSDictionary ret;
			if (IsDirectBinding) {
				// GetNSObject wraps the returned pointer as an NSDictionary. The ! operator only
				// silences the nullable warning and checks nothing, so a nil result reaches the
				// caller as null.
				ret = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSDictionary> (global::API.Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr (this.Handle, selOnAuthenticationWithUsername_WithPassword_WithDomain_ReturnException_Handle, arg0, arg1, arg2, ref arg3))!;
			} else {
				ret = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSDictionary> (global::API.Messaging.IntPtr_objc_msgSendSuper_IntPtr_IntPtr_IntPtr_ref_IntPtr (this.SuperHandle, selOnAuthenticationWithUsername_WithPassword_WithDomain_ReturnException_Handle, arg0, arg1, arg2, ref arg3))!;
			}
			// The releases come only after the send returns, because the native method reads the
			// strings during the call.
			CoreFoundation.CFString.ReleaseNative (arg0);
			CoreFoundation.CFString.ReleaseNative (arg1);
			CoreFoundation.CFString.ReleaseNative (arg2);
			// The slot is converted last. Its order relative to the releases does not matter,
			// because the slot refers to a separate object.
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg3);
			return ret;
		}

		/// <summary>
		/// Selector whose only argument is the exception slot.
		/// </summary>
		static readonly IntPtr selOnClientConnectedReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onClientConnectedReturnException:");
		/// <summary>
		/// Notifies the native object without any data. Only the exception slot travels, and it is
		/// read back after the send.
		/// </summary>
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onClientConnectedReturnException:")]
		public virtual void OnClientConnected (out global::Foundation.NSException exception)
		{
			IntPtr arg0 = IntPtr.Zero;
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_ref_IntPtr (this.Handle, selOnClientConnectedReturnException_Handle, ref arg0);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_ref_IntPtr (this.SuperHandle, selOnClientConnectedReturnException_Handle, ref arg0);
			}
			// A nonzero slot becomes a managed NSException wrapping the native one, and a zero
			// slot gives null. Callers therefore test the out value instead of catching.
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
		}

		/// <summary>
		/// Selector whose only argument is the exception slot, like the one for the connected
		/// notification.
		/// </summary>
		static readonly IntPtr selOnConnectionLostReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onConnectionLostReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onConnectionLostReturnException:")]
		public virtual void OnConnectionLost (out global::Foundation.NSException exception)
		{
			// Same shape as OnClientConnected: no data goes out, and only the exception slot comes
			// back.
			IntPtr arg0 = IntPtr.Zero;
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_ref_IntPtr (this.Handle, selOnConnectionLostReturnException_Handle, ref arg0);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_ref_IntPtr (this.SuperHandle, selOnConnectionLostReturnException_Handle, ref arg0);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
		}

		/// <summary>
		/// Selector whose only argument is the exception slot.
		/// </summary>
		static readonly IntPtr selOnDefaultCursorReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onDefaultCursorReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onDefaultCursorReturnException:")]
		public virtual void OnDefaultCursor (out global::Foundation.NSException exception)
		{
			// No cursor id goes with this message, unlike the free and set cursor calls below.
			IntPtr arg0 = IntPtr.Zero;
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_ref_IntPtr (this.Handle, selOnDefaultCursorReturnException_Handle, ref arg0);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_ref_IntPtr (this.SuperHandle, selOnDefaultCursorReturnException_Handle, ref arg0);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
		}

		/// <summary>
		/// Width and height precede the exception slot in the selector, and they must be sent in
		/// that order.
		/// </summary>
		static readonly IntPtr selOnDesktopSizeChangedWithWidth_WithHeight_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onDesktopSizeChangedWithWidth:withHeight:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onDesktopSizeChangedWithWidth:withHeight:returnException:")]
		public virtual void OnDesktopSizeChanged (int width, int height, out global::Foundation.NSException exception)
		{
			// width and height pass as 32-bit ints without any range check, so zero or negative
			// values reach the native side unchanged.
			IntPtr arg0 = IntPtr.Zero;
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_int_int_ref_IntPtr (this.Handle, selOnDesktopSizeChangedWithWidth_WithHeight_ReturnException_Handle, width, height, ref arg0);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_int_int_ref_IntPtr (this.SuperHandle, selOnDesktopSizeChangedWithWidth_WithHeight_ReturnException_Handle, width, height, ref arg0);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
		}

		/// <summary>
		/// Selector whose only argument is the exception slot.
		/// </summary>
		static readonly IntPtr selOnDisconnectionCompletedReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onDisconnectionCompletedReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onDisconnectionCompletedReturnException:")]
		public virtual void OnDisconnectionCompleted (out global::Foundation.NSException exception)
		{
			// Same zero-initialized slot pattern as the other calls that carry no data.
			IntPtr arg0 = IntPtr.Zero;
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_ref_IntPtr (this.Handle, selOnDisconnectionCompletedReturnException_Handle, ref arg0);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_ref_IntPtr (this.SuperHandle, selOnDisconnectionCompletedReturnException_Handle, ref arg0);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
		}

		/// <summary>
		/// The code is passed through untouched, and its meaning is decided on the native side.
		/// </summary>
		static readonly IntPtr selOnErrorWithCode_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onErrorWithCode:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onErrorWithCode:returnException:")]
		public virtual void OnError (int code, out global::Foundation.NSException exception)
		{
			IntPtr arg0 = IntPtr.Zero;
			if (IsDirectBinding) {
				// The int goes by value ahead of the slot's address, matching the two parts of the
				// selector.
				global::API.Messaging.void_objc_msgSend_int_ref_IntPtr (this.Handle, selOnErrorWithCode_ReturnException_Handle, code, ref arg0);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_int_ref_IntPtr (this.SuperHandle, selOnErrorWithCode_ReturnException_Handle, code, ref arg0);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
		}

		/// <summary>
		/// id is a 64-bit value, the same width used by OnNewCursor and OnSetCursor.
		/// </summary>
		static readonly IntPtr selOnFreeCursorWithId_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onFreeCursorWithId:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onFreeCursorWithId:returnException:")]
		public virtual long OnFreeCursor (long id, out global::Foundation.NSException exception)
		{
			// Named arg1 because the slot is the second argument, after id.
			IntPtr arg1 = IntPtr.Zero;
			long ret;
			if (IsDirectBinding) {
				// The long result comes straight from the send with no wrapping, so it needs no
				// null handling.
				ret = global::API.Messaging.Int64_objc_msgSend_Int64_ref_IntPtr (this.Handle, selOnFreeCursorWithId_ReturnException_Handle, id, ref arg1);
			} else {
				ret = global::API.Messaging.Int64_objc_msgSendSuper_Int64_ref_IntPtr (this.SuperHandle, selOnFreeCursorWithId_ReturnException_Handle, id, ref arg1);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
			return ret;
		}

		/// <summary>
		/// Same argument shape as the authentication selector but a different name, so the native
		/// side can tell the two requests apart.
		/// </summary>
		static readonly IntPtr selOnGatewayAuthenticationWithUsername_WithPassword_WithDomain_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onGatewayAuthenticationWithUsername:withPassword:withDomain:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onGatewayAuthenticationWithUsername:withPassword:withDomain:returnException:")]
		public virtual global::Foundation.NSDictionary OnGatewayAuthentication (string? username, string? password, string? domain, out global::Foundation.NSException exception)
		{
			IntPtr arg3 = IntPtr.Zero;
			// Three native strings are allocated here and all three must be released after the
			// send.
			var arg0 = CoreFoundation.CFString.CreateNative (username);
			var arg1 = CoreFoundation.CFString.CreateNative (password);
			var arg2 = CoreFoundation.CFString.CreateNative (domain);
			global::Foundation.NSDictionary ret;
			if (IsDirectBinding) {
				// As with OnAuthentication, a nil dictionary reaches the caller as null despite
				// the ! operator.
				ret = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSDictionary> (global::API.Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr (this.Handle, selOnGatewayAuthenticationWithUsername_WithPassword_WithDomain_ReturnException_Handle, arg0, arg1, arg2, ref arg3))!;
			} else {
				ret = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSDictionary> (global::API.Messaging.IntPtr_objc_msgSendSuper_IntPtr_IntPtr_IntPtr_ref_IntPtr (this.SuperHandle, selOnGatewayAuthenticationWithUsername_WithPassword_WithDomain_ReturnException_Handle, arg0, arg1, arg2, ref arg3))!;
			}
			CoreFoundation.CFString.ReleaseNative (arg0);
			CoreFoundation.CFString.ReleaseNative (arg1);
			CoreFoundation.CFString.ReleaseNative (arg2);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg3);
			return ret;
		}

		/// <summary>
		/// Five-part selector, and the native method returns a bool.
		/// </summary>
		static readonly IntPtr selOnGatewayMessageWithType_DisplayMandatory_ConsentMandatory_Message_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onGatewayMessageWithType:displayMandatory:consentMandatory:message:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onGatewayMessageWithType:displayMandatory:consentMandatory:message:returnException:")]
		public virtual bool OnGatewayMessage (uint type, bool displayMandatory, bool consentMandatory, string? message, out global::Foundation.NSException exception)
		{
			// The slot is the fifth argument, hence arg4. The message string is arg3.
			IntPtr arg4 = IntPtr.Zero;
			// message is the only argument that needs a native allocation. type and both flags go
			// by value.
			var arg3 = CoreFoundation.CFString.CreateNative (message);
			bool ret;
			if (IsDirectBinding) {
				// The bool result is read directly from the send, with no conversion.
				ret = global::API.Messaging.bool_objc_msgSend_UInt32_bool_bool_IntPtr_ref_IntPtr (this.Handle, selOnGatewayMessageWithType_DisplayMandatory_ConsentMandatory_Message_ReturnException_Handle, type, displayMandatory, consentMandatory, arg3, ref arg4);
			} else {
				ret = global::API.Messaging.bool_objc_msgSendSuper_UInt32_bool_bool_IntPtr_ref_IntPtr (this.SuperHandle, selOnGatewayMessageWithType_DisplayMandatory_ConsentMandatory_Message_ReturnException_Handle, type, displayMandatory, consentMandatory, arg3, ref arg4);
			}
			// Released only after the send, because the native method may read the message during
			// the call.
			CoreFoundation.CFString.ReleaseNative (arg3);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg4);
			return ret;
		}

		/// <summary>
		/// Selector with two string arguments followed by the exception slot.
		/// </summary>
		static readonly IntPtr selOnJumpMessageReceivedWithChannelName_WithData_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onJumpMessageReceivedWithChannelName:withData:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onJumpMessageReceivedWithChannelName:withData:returnException:")]
		public virtual void OnJumpMessageReceived (string? channelName, string? data, out global::Foundation.NSException exception)
		{
			IntPtr arg2 = IntPtr.Zero;
			// Both strings are allocated up front and released together after the send. A null in
			// either one is sent as nil.
			var arg0 = CoreFoundation.CFString.CreateNative (channelName);
			var arg1 = CoreFoundation.CFString.CreateNative (data);
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_IntPtr_IntPtr_ref_IntPtr (this.Handle, selOnJumpMessageReceivedWithChannelName_WithData_ReturnException_Handle, arg0, arg1, ref arg2);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_IntPtr_IntPtr_ref_IntPtr (this.SuperHandle, selOnJumpMessageReceivedWithChannelName_WithData_ReturnException_Handle, arg0, arg1, ref arg2);
			}
			CoreFoundation.CFString.ReleaseNative (arg0);
			CoreFoundation.CFString.ReleaseNative (arg1);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg2);
		}

		/// <summary>
		/// Nine-part selector, so the argument order below must match its parts exactly.
		/// </summary>
		static readonly IntPtr selOnNewCursorWithId_WithData_WithX_WithY_WithW_WithH_WithHotX_WithHotY_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onNewCursorWithId:withData:withX:withY:withW:withH:withHotX:withHotY:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onNewCursorWithId:withData:withX:withY:withW:withH:withHotX:withHotY:returnException:")]
		public virtual void OnNewCursor (long id, long data, uint x, uint y, uint w, uint h, uint hotX, uint hotY, out global::Foundation.NSException exception)
		{
			// The slot is the ninth argument, hence arg8.
			IntPtr arg8 = IntPtr.Zero;
			if (IsDirectBinding) {
				// data goes by value as a 64-bit integer, like id, and is not marshalled as a
				// buffer. The six uint values follow in the order x, y, w, h, hotX, hotY.
				global::API.Messaging.void_objc_msgSend_Int64_Int64_UInt32_UInt32_UInt32_UInt32_UInt32_UInt32_ref_IntPtr (this.Handle, selOnNewCursorWithId_WithData_WithX_WithY_WithW_WithH_WithHotX_WithHotY_ReturnException_Handle, id, data, x, y, w, h, hotX, hotY, ref arg8);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_Int64_Int64_UInt32_UInt32_UInt32_UInt32_UInt32_UInt32_ref_IntPtr (this.SuperHandle, selOnNewCursorWithId_WithData_WithX_WithY_WithW_WithH_WithHotX_WithHotY_ReturnException_Handle, id, data, x, y, w, h, hotX, hotY, ref arg8);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg8);
		}

		/// <summary>
		/// Four int arguments followed by the exception slot.
		/// </summary>
		static readonly IntPtr selOnRegionUpdatedWithX_WithY_WithWidth_WithHeight_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onRegionUpdatedWithX:withY:withWidth:withHeight:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onRegionUpdatedWithX:withY:withWidth:withHeight:returnException:")]
		public virtual void OnRegionUpdated (int x, int y, int width, int height, out global::Foundation.NSException exception)
		{
			// The slot is the fifth argument, hence arg4.
			IntPtr arg4 = IntPtr.Zero;
			if (IsDirectBinding) {
				// x, y, width and height pass by value and unchecked, in the order the selector
				// names them.
				global::API.Messaging.void_objc_msgSend_int_int_int_int_ref_IntPtr (this.Handle, selOnRegionUpdatedWithX_WithY_WithWidth_WithHeight_ReturnException_Handle, x, y, width, height, ref arg4);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_int_int_int_int_ref_IntPtr (this.SuperHandle, selOnRegionUpdatedWithX_WithY_WithWidth_WithHeight_ReturnException_Handle, x, y, width, height, ref arg4);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg4);
		}

		/// <summary>
		/// Single string argument plus the exception slot.
		/// </summary>
		static readonly IntPtr selOnServerClipboardWithText_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onServerClipboardWithText:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onServerClipboardWithText:returnException:")]
		public virtual void OnServerClipboard (string? text, out global::Foundation.NSException exception)
		{
			IntPtr arg1 = IntPtr.Zero;
			// The text is copied into a native string for the call and released right after it. A
			// null text is sent as nil.
			var arg0 = CoreFoundation.CFString.CreateNative (text);
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_IntPtr_ref_IntPtr (this.Handle, selOnServerClipboardWithText_ReturnException_Handle, arg0, ref arg1);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_IntPtr_ref_IntPtr (this.SuperHandle, selOnServerClipboardWithText_ReturnException_Handle, arg0, ref arg1);
			}
			CoreFoundation.CFString.ReleaseNative (arg0);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
		}

		/// <summary>
		/// Single 64-bit id argument plus the exception slot.
		/// </summary>
		static readonly IntPtr selOnSetCursorWithId_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onSetCursorWithId:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onSetCursorWithId:returnException:")]
		public virtual void OnSetCursor (long id, out global::Foundation.NSException exception)
		{
			IntPtr arg1 = IntPtr.Zero;
			if (IsDirectBinding) {
				// id goes by value with the same width as the ids in the new and free cursor
				// calls, so the same value can be passed to all three.
				global::API.Messaging.void_objc_msgSend_Int64_ref_IntPtr (this.Handle, selOnSetCursorWithId_ReturnException_Handle, id, ref arg1);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_Int64_ref_IntPtr (this.SuperHandle, selOnSetCursorWithId_ReturnException_Handle, id, ref arg1);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
		}

		/// <summary>
		/// Single 32-bit argument plus the exception slot.
		/// </summary>
		static readonly IntPtr selOnSurfaceCreatedWithId_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onSurfaceCreatedWithId:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onSurfaceCreatedWithId:returnException:")]
		public virtual void OnSurfaceCreated (uint csid, out global::Foundation.NSException exception)
		{
			IntPtr arg1 = IntPtr.Zero;
			if (IsDirectBinding) {
				// csid is unsigned, so it is sent by value with no sign handling on this side.
				global::API.Messaging.void_objc_msgSend_UInt32_ref_IntPtr (this.Handle, selOnSurfaceCreatedWithId_ReturnException_Handle, csid, ref arg1);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_UInt32_ref_IntPtr (this.SuperHandle, selOnSurfaceCreatedWithId_ReturnException_Handle, csid, ref arg1);
			}
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
		}

		/// <summary>
		/// Three strings followed by the exception slot, and the native method returns a bool.
		/// </summary>
		static readonly IntPtr selOnVerifyCertificateWithSubject_WithIssuer_WithFingerprint_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onVerifyCertificateWithSubject:withIssuer:withFingerprint:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onVerifyCertificateWithSubject:withIssuer:withFingerprint:returnException:")]
		public virtual bool OnVerifyCertificate (string? subject, string? issuer, string? fingerprint, out global::Foundation.NSException exception)
		{
			// The slot is the fourth argument, hence arg3, after the three strings.
			IntPtr arg3 = IntPtr.Zero;
			var arg0 = CoreFoundation.CFString.CreateNative (subject);
			var arg1 = CoreFoundation.CFString.CreateNative (issuer);
			var arg2 = CoreFoundation.CFString.CreateNative (fingerprint);
			bool ret;
			if (IsDirectBinding) {
				// The bool comes straight from the send. A native exception is reported through
				// the slot, not through this value.
				ret = global::API.Messaging.bool_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr (this.Handle, selOnVerifyCertificateWithSubject_WithIssuer_WithFingerprint_ReturnException_Handle, arg0, arg1, arg2, ref arg3);
			} else {
				ret = global::API.Messaging.bool_objc_msgSendSuper_IntPtr_IntPtr_IntPtr_ref_IntPtr (this.SuperHandle, selOnVerifyCertificateWithSubject_WithIssuer_WithFingerprint_ReturnException_Handle, arg0, arg1, arg2, ref arg3);
			}
			// All three strings are released after the send, in the order they were created.
			CoreFoundation.CFString.ReleaseNative (arg0);
			CoreFoundation.CFString.ReleaseNative (arg1);
			CoreFoundation.CFString.ReleaseNative (arg2);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg3);
			return ret;
		}

		/// <summary>
		/// Selector with two strings, two numbers and the exception slot, returning an int.
		/// </summary>
		static readonly IntPtr selOnVerifyX509CertificateWithData_WithHostname_WithPort_WithFlags_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onVerifyX509CertificateWithData:withHostname:withPort:withFlags:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onVerifyX509CertificateWithData:withHostname:withPort:withFlags:returnException:")]
		public virtual int OnVerifyX509Certificate (string? data, string? hostname, int port, uint flags, out global::Foundation.NSException exception)
		{
			IntPtr arg4 = IntPtr.Zero;
			// Only data and hostname need native allocation. port and flags go by value.
			var arg0 = CoreFoundation.CFString.CreateNative (data);
			var arg1 = CoreFoundation.CFString.CreateNative (hostname);
			int ret;
			if (IsDirectBinding) {
				// The int result is passed back unchanged, and its values are defined by the
				// native side.
				ret = global::API.Messaging.int_objc_msgSend_IntPtr_IntPtr_int_UInt32_ref_IntPtr (this.Handle, selOnVerifyX509CertificateWithData_WithHostname_WithPort_WithFlags_ReturnException_Handle, arg0, arg1, port, flags, ref arg4);
			} else {
				ret = global::API.Messaging.int_objc_msgSendSuper_IntPtr_IntPtr_int_UInt32_ref_IntPtr (this.SuperHandle, selOnVerifyX509CertificateWithData_WithHostname_WithPort_WithFlags_ReturnException_Handle, arg0, arg1, port, flags, ref arg4);
			}
			CoreFoundation.CFString.ReleaseNative (arg0);
			CoreFoundation.CFString.ReleaseNative (arg1);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg4);
			return ret;
		}

		/// <summary>
		/// Five value arguments plus the exception slot.
		/// </summary>
		static readonly IntPtr selOnUserNotificationWithCorrelationId_Cancel_Message_TimeoutMs_NotificationMessage_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onUserNotificationWithCorrelationId:cancel:message:timeoutMs:notificationMessage:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onUserNotificationWithCorrelationId:cancel:message:timeoutMs:notificationMessage:returnException:")]
		public virtual void OnUserNotification (ulong correlationId, bool cancel, string? message, uint timeoutMs, int notificationMessage, out global::Foundation.NSException exception)
		{
			IntPtr arg5 = IntPtr.Zero;
			// message is the third argument, hence arg2. It is the only one of the five that is
			// allocated, and it is released after the send.
			var arg2 = CoreFoundation.CFString.CreateNative (message);
			if (IsDirectBinding) {
				// correlationId is unsigned 64-bit and timeoutMs unsigned 32-bit. Both pass by
				// value in the order the selector names them.
				global::API.Messaging.void_objc_msgSend_UInt64_bool_IntPtr_UInt32_int_ref_IntPtr (this.Handle, selOnUserNotificationWithCorrelationId_Cancel_Message_TimeoutMs_NotificationMessage_ReturnException_Handle, correlationId, cancel, arg2, timeoutMs, notificationMessage, ref arg5);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_UInt64_bool_IntPtr_UInt32_int_ref_IntPtr (this.SuperHandle, selOnUserNotificationWithCorrelationId_Cancel_Message_TimeoutMs_NotificationMessage_ReturnException_Handle, correlationId, cancel, arg2, timeoutMs, notificationMessage, ref arg5);
			}
			CoreFoundation.CFString.ReleaseNative (arg2);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg5);
		}

		/// <summary>
		/// Selector whose only argument is the exception slot, and the native method returns an
		/// object.
		/// </summary>
		static readonly IntPtr selOnPinRequestReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("onPinRequestReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("onPinRequestReturnException:")]
		public virtual global::Foundation.NSString OnPinRequest (out global::Foundation.NSException exception)
		{
			// The slot is the sole argument, hence arg0.
			IntPtr arg0 = IntPtr.Zero;
			global::Foundation.NSString ret;
			if (IsDirectBinding) {
				// The returned pointer is wrapped as an NSString. As with the dictionaries above,
				// the ! operator does not prevent a nil result from arriving as null.
				ret = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSString> (global::API.Messaging.IntPtr_objc_msgSend_ref_IntPtr (this.Handle, selOnPinRequestReturnException_Handle, ref arg0))!;
			} else {
				ret = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSString> (global::API.Messaging.IntPtr_objc_msgSendSuper_ref_IntPtr (this.SuperHandle, selOnPinRequestReturnException_Handle, ref arg0))!;
			}
			// The exception is read after the string is wrapped. A call can both return a value
			// and report an exception, so callers should check both.
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
			return ret;
		}
	}
}
