// Generated from the API definition ModernFreeRDPClientWrapper.cs (the binding generator's output for it is not in
// the source): the app side's wrapper of the helper's RDPProxy, which hands back what the helper raised.
#pragma warning disable APL0003

namespace Daldevel.FreeRDP.Wrapper {
	[global::Foundation.Register ("ModernFreeRDPClientWrapper", true)]
	public class ModernFreeRDPClientWrapper : global::Foundation.NSObject {
		static readonly IntPtr selInitWithClient_Handle = global::ObjCRuntime.Selector.GetHandle ("initWithClient:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("initWithClient:")]
		public ModernFreeRDPClientWrapper (global::Foundation.NSObject? client) : base (global::Foundation.NSObjectFlag.Empty)
		{
			var arg0 = client.GetNonNullHandle (nameof (client));
			IsDirectBinding = true;
			InitializeHandle (global::API.Messaging.IntPtr_objc_msgSend_IntPtr (this.Handle, selInitWithClient_Handle, arg0), "initWithClient:");
		}

		static readonly IntPtr selAddRedirectedDriveWithName_WithPath_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("addRedirectedDriveWithName:withPath:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("addRedirectedDriveWithName:withPath:returnException:")]
		public virtual void AddRedirectedDrive (string? name, string? path, out global::Foundation.NSException exception)
		{
			IntPtr arg2 = IntPtr.Zero;
			var arg0 = CoreFoundation.CFString.CreateNative (name);
			var arg1 = CoreFoundation.CFString.CreateNative (path);
			global::API.Messaging.void_objc_msgSend_IntPtr_IntPtr_ref_IntPtr (this.Handle, selAddRedirectedDriveWithName_WithPath_ReturnException_Handle, arg0, arg1, ref arg2);
			CoreFoundation.CFString.ReleaseNative (arg0);
			CoreFoundation.CFString.ReleaseNative (arg1);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg2);
		}

		static readonly IntPtr selConnectReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("connectReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("connectReturnException:")]
		public virtual uint Connect (out global::Foundation.NSException exception)
		{
			IntPtr arg0 = IntPtr.Zero;
			var ret = global::API.Messaging.UInt32_objc_msgSend_ref_IntPtr (this.Handle, selConnectReturnException_Handle, ref arg0);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
			return ret;
		}

		static readonly IntPtr selDisconnectReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("disconnectReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("disconnectReturnException:")]
		public virtual void Disconnect (out global::Foundation.NSException exception)
		{
			IntPtr arg0 = IntPtr.Zero;
			global::API.Messaging.void_objc_msgSend_ref_IntPtr (this.Handle, selDisconnectReturnException_Handle, ref arg0);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
		}

		static readonly IntPtr selGetConnectedReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("getConnectedReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("getConnectedReturnException:")]
		public virtual bool GetConnected (out global::Foundation.NSException exception)
		{
			IntPtr arg0 = IntPtr.Zero;
			var ret = global::API.Messaging.bool_objc_msgSend_ref_IntPtr (this.Handle, selGetConnectedReturnException_Handle, ref arg0);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
			return ret;
		}

		static readonly IntPtr selGetErrorInfoString_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("getErrorInfoString:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("getErrorInfoString:returnException:")]
		public virtual string? GetErrorInfoString (int code, out global::Foundation.NSException exception)
		{
			IntPtr arg1 = IntPtr.Zero;
			var ret = CoreFoundation.CFString.FromHandle (global::API.Messaging.IntPtr_objc_msgSend_int_ref_IntPtr (this.Handle, selGetErrorInfoString_ReturnException_Handle, code, ref arg1));
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
			return ret;
		}

		static readonly IntPtr selGetHeightReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("getHeightReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("getHeightReturnException:")]
		public virtual int GetHeight (out global::Foundation.NSException exception)
		{
			IntPtr arg0 = IntPtr.Zero;
			var ret = global::API.Messaging.int_objc_msgSend_ref_IntPtr (this.Handle, selGetHeightReturnException_Handle, ref arg0);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
			return ret;
		}

		static readonly IntPtr selGetWidthReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("getWidthReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("getWidthReturnException:")]
		public virtual int GetWidth (out global::Foundation.NSException exception)
		{
			IntPtr arg0 = IntPtr.Zero;
			var ret = global::API.Messaging.int_objc_msgSend_ref_IntPtr (this.Handle, selGetWidthReturnException_Handle, ref arg0);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
			return ret;
		}

		static readonly IntPtr selSendClipboardText_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("sendClipboardText:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("sendClipboardText:returnException:")]
		public virtual void SendClipboard (string? text, out global::Foundation.NSException exception)
		{
			IntPtr arg1 = IntPtr.Zero;
			var arg0 = CoreFoundation.CFString.CreateNative (text);
			global::API.Messaging.void_objc_msgSend_IntPtr_ref_IntPtr (this.Handle, selSendClipboardText_ReturnException_Handle, arg0, ref arg1);
			CoreFoundation.CFString.ReleaseNative (arg0);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
		}

		static readonly IntPtr selSendFocusInEventWithToggleStates_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("sendFocusInEventWithToggleStates:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("sendFocusInEventWithToggleStates:returnException:")]
		public virtual bool SendFocusInEvent (short toggleStates, out global::Foundation.NSException exception)
		{
			IntPtr arg1 = IntPtr.Zero;
			var ret = global::API.Messaging.bool_objc_msgSend_Int16_ref_IntPtr (this.Handle, selSendFocusInEventWithToggleStates_ReturnException_Handle, toggleStates, ref arg1);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
			return ret;
		}

		static readonly IntPtr selSendKeyboardInputWithKeyFlags_WithScancode_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("sendKeyboardInputWithKeyFlags:withScancode:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("sendKeyboardInputWithKeyFlags:withScancode:returnException:")]
		public virtual void SendKeyboardInput (int keyFlags, uint scancode, out global::Foundation.NSException exception)
		{
			IntPtr arg2 = IntPtr.Zero;
			global::API.Messaging.void_objc_msgSend_int_UInt32_ref_IntPtr (this.Handle, selSendKeyboardInputWithKeyFlags_WithScancode_ReturnException_Handle, keyFlags, scancode, ref arg2);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg2);
		}

		static readonly IntPtr selSendMonitorLayoutWithWidth_WithHeight_WithDesktopScaleFactor_WithDeviceScaleFactor_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("sendMonitorLayoutWithWidth:withHeight:withDesktopScaleFactor:withDeviceScaleFactor:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("sendMonitorLayoutWithWidth:withHeight:withDesktopScaleFactor:withDeviceScaleFactor:returnException:")]
		public virtual bool SendMonitorLayout (uint width, uint height, uint desktopScaleFactor, uint deviceScaleFactor, out global::Foundation.NSException exception)
		{
			IntPtr arg4 = IntPtr.Zero;
			var ret = global::API.Messaging.bool_objc_msgSend_UInt32_UInt32_UInt32_UInt32_ref_IntPtr (this.Handle, selSendMonitorLayoutWithWidth_WithHeight_WithDesktopScaleFactor_WithDeviceScaleFactor_ReturnException_Handle, width, height, desktopScaleFactor, deviceScaleFactor, ref arg4);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg4);
			return ret;
		}

		static readonly IntPtr selSendMouseInputWithFlags_WithX_WithY_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("sendMouseInputWithFlags:withX:withY:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("sendMouseInputWithFlags:withX:withY:returnException:")]
		public virtual void SendMouseInput (int flags, int x, int y, out global::Foundation.NSException exception)
		{
			IntPtr arg3 = IntPtr.Zero;
			global::API.Messaging.void_objc_msgSend_int_int_int_ref_IntPtr (this.Handle, selSendMouseInputWithFlags_WithX_WithY_ReturnException_Handle, flags, x, y, ref arg3);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg3);
		}

		static readonly IntPtr selSendOnVirtualChannelWithChannelName_WithData_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("sendOnVirtualChannelWithChannelName:withData:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("sendOnVirtualChannelWithChannelName:withData:returnException:")]
		public virtual void SendOnVirtualChannel (string? channelName, string? data, out global::Foundation.NSException exception)
		{
			IntPtr arg2 = IntPtr.Zero;
			var arg0 = CoreFoundation.CFString.CreateNative (channelName);
			var arg1 = CoreFoundation.CFString.CreateNative (data);
			global::API.Messaging.void_objc_msgSend_IntPtr_IntPtr_ref_IntPtr (this.Handle, selSendOnVirtualChannelWithChannelName_WithData_ReturnException_Handle, arg0, arg1, ref arg2);
			CoreFoundation.CFString.ReleaseNative (arg0);
			CoreFoundation.CFString.ReleaseNative (arg1);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg2);
		}

		static readonly IntPtr selSendSynchronizeEventWithFlags_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("sendSynchronizeEventWithFlags:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("sendSynchronizeEventWithFlags:returnException:")]
		public virtual bool SendSynchronizeEvent (uint flags, out global::Foundation.NSException exception)
		{
			IntPtr arg1 = IntPtr.Zero;
			var ret = global::API.Messaging.bool_objc_msgSend_UInt32_ref_IntPtr (this.Handle, selSendSynchronizeEventWithFlags_ReturnException_Handle, flags, ref arg1);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
			return ret;
		}

		static readonly IntPtr selSendUnicodeKeyboardInputWithUnicode_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("sendUnicodeKeyboardInputWithUnicode:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("sendUnicodeKeyboardInputWithUnicode:returnException:")]
		public virtual void SendUnicodeKeyboardInput (int unicode, out global::Foundation.NSException exception)
		{
			IntPtr arg1 = IntPtr.Zero;
			global::API.Messaging.void_objc_msgSend_int_ref_IntPtr (this.Handle, selSendUnicodeKeyboardInputWithUnicode_ReturnException_Handle, unicode, ref arg1);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
		}

		static readonly IntPtr selSetSettings_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("setSettings:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("setSettings:returnException:")]
		public virtual void SetSettings (global::Foundation.NSMutableDictionary? settings, out global::Foundation.NSException exception)
		{
			IntPtr arg1 = IntPtr.Zero;
			var arg0 = settings is null ? IntPtr.Zero : (IntPtr) settings.Handle;
			global::API.Messaging.void_objc_msgSend_IntPtr_ref_IntPtr (this.Handle, selSetSettings_ReturnException_Handle, arg0, ref arg1);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg1);
		}

		static readonly IntPtr selSetValue_ForName_ReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("setValue:forName:returnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("setValue:forName:returnException:")]
		public virtual void SetValue (string? value, string? name, out global::Foundation.NSException exception)
		{
			IntPtr arg2 = IntPtr.Zero;
			var arg0 = CoreFoundation.CFString.CreateNative (value);
			var arg1 = CoreFoundation.CFString.CreateNative (name);
			global::API.Messaging.void_objc_msgSend_IntPtr_IntPtr_ref_IntPtr (this.Handle, selSetValue_ForName_ReturnException_Handle, arg0, arg1, ref arg2);
			CoreFoundation.CFString.ReleaseNative (arg0);
			CoreFoundation.CFString.ReleaseNative (arg1);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg2);
		}

		static readonly IntPtr selStartUpdateProcessReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("startUpdateProcessReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("startUpdateProcessReturnException:")]
		public virtual void StartUpdateProcess (out global::Foundation.NSException exception)
		{
			IntPtr arg0 = IntPtr.Zero;
			global::API.Messaging.void_objc_msgSend_ref_IntPtr (this.Handle, selStartUpdateProcessReturnException_Handle, ref arg0);
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
		}

		static readonly IntPtr selGetConnectionErrorReturnException_Handle = global::ObjCRuntime.Selector.GetHandle ("getConnectionErrorReturnException:");
		[global::ObjCRuntime.Preserve (Conditional=true)]
		[global::Foundation.Export ("getConnectionErrorReturnException:")]
		public virtual string? GetConnectionError (out global::Foundation.NSException exception)
		{
			IntPtr arg0 = IntPtr.Zero;
			var ret = CoreFoundation.CFString.FromHandle (global::API.Messaging.IntPtr_objc_msgSend_ref_IntPtr (this.Handle, selGetConnectionErrorReturnException_Handle, ref arg0));
			exception = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSException> (arg0);
			return ret;
		}
	}
}
