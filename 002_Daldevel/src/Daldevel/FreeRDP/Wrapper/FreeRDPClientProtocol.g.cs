#pragma warning disable APL0003

using System;
using Foundation;
using ObjCRuntime;

namespace Daldevel.FreeRDP.Wrapper {

	[global::Foundation.Register ("FreeRDPClientProtocol", false)]
	public class FreeRDPClientProtocol : global::Foundation.NSObject, global::Foundation.INSObjectFactory, global::ObjCRuntime.INativeObject {
		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selAddServerDrive_ = "addServerDrive:";
		static readonly IntPtr selAddServerDrive_Handle = ObjCRuntime.Selector.GetHandle ("addServerDrive:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selAlternateKeyMask = "alternateKeyMask";
		static readonly IntPtr selAlternateKeyMaskHandle = ObjCRuntime.Selector.GetHandle ("alternateKeyMask");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selCommandKeyMask = "commandKeyMask";
		static readonly IntPtr selCommandKeyMaskHandle = ObjCRuntime.Selector.GetHandle ("commandKeyMask");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selConfigure = "configure";
		static readonly IntPtr selConfigureHandle = ObjCRuntime.Selector.GetHandle ("configure");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selContext = "context";
		static readonly IntPtr selContextHandle = ObjCRuntime.Selector.GetHandle ("context");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selControlKeyMask = "controlKeyMask";
		static readonly IntPtr selControlKeyMaskHandle = ObjCRuntime.Selector.GetHandle ("controlKeyMask");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selDelegate = "delegate";
		static readonly IntPtr selDelegateHandle = ObjCRuntime.Selector.GetHandle ("delegate");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selGetBooleanSettingForIdentifier_ = "getBooleanSettingForIdentifier:";
		static readonly IntPtr selGetBooleanSettingForIdentifier_Handle = ObjCRuntime.Selector.GetHandle ("getBooleanSettingForIdentifier:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selGetErrorInfoString_ = "getErrorInfoString:";
		static readonly IntPtr selGetErrorInfoString_Handle = ObjCRuntime.Selector.GetHandle ("getErrorInfoString:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selGetInt32SettingForIdentifier_ = "getInt32SettingForIdentifier:";
		static readonly IntPtr selGetInt32SettingForIdentifier_Handle = ObjCRuntime.Selector.GetHandle ("getInt32SettingForIdentifier:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selGetInt64SettingForIdentifier_ = "getInt64SettingForIdentifier:";
		static readonly IntPtr selGetInt64SettingForIdentifier_Handle = ObjCRuntime.Selector.GetHandle ("getInt64SettingForIdentifier:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selGetIntegerSettingForIdentifier_ = "getIntegerSettingForIdentifier:";
		static readonly IntPtr selGetIntegerSettingForIdentifier_Handle = ObjCRuntime.Selector.GetHandle ("getIntegerSettingForIdentifier:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selGetStringSettingForIdentifier_ = "getStringSettingForIdentifier:";
		static readonly IntPtr selGetStringSettingForIdentifier_Handle = ObjCRuntime.Selector.GetHandle ("getStringSettingForIdentifier:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selInitLoggingWithFilter_FilePath_FileName_ = "initLoggingWithFilter:filePath:fileName:";
		static readonly IntPtr selInitLoggingWithFilter_FilePath_FileName_Handle = ObjCRuntime.Selector.GetHandle ("initLoggingWithFilter:filePath:fileName:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selInvertHungarianCharacter = "invertHungarianCharacter";
		static readonly IntPtr selInvertHungarianCharacterHandle = ObjCRuntime.Selector.GetHandle ("invertHungarianCharacter");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selIsConnected = "isConnected";
		static readonly IntPtr selIsConnectedHandle = ObjCRuntime.Selector.GetHandle ("isConnected");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selMappedShortcuts = "mappedShortcuts";
		static readonly IntPtr selMappedShortcutsHandle = ObjCRuntime.Selector.GetHandle ("mappedShortcuts");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selRdpView = "rdpView";
		static readonly IntPtr selRdpViewHandle = ObjCRuntime.Selector.GetHandle ("rdpView");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selRestart = "restart";
		static readonly IntPtr selRestartHandle = ObjCRuntime.Selector.GetHandle ("restart");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSendAppSwitch = "sendAppSwitch";
		static readonly IntPtr selSendAppSwitchHandle = ObjCRuntime.Selector.GetHandle ("sendAppSwitch");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSendCtrlAltDelete = "sendCtrlAltDelete";
		static readonly IntPtr selSendCtrlAltDeleteHandle = ObjCRuntime.Selector.GetHandle ("sendCtrlAltDelete");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSendKey_ = "sendKey:";
		static readonly IntPtr selSendKey_Handle = ObjCRuntime.Selector.GetHandle ("sendKey:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSendKey_WithModifier_ = "sendKey:withModifier:";
		static readonly IntPtr selSendKey_WithModifier_Handle = ObjCRuntime.Selector.GetHandle ("sendKey:withModifier:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSendKeystrokes_ = "sendKeystrokes:";
		static readonly IntPtr selSendKeystrokes_Handle = ObjCRuntime.Selector.GetHandle ("sendKeystrokes:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSendStart = "sendStart";
		static readonly IntPtr selSendStartHandle = ObjCRuntime.Selector.GetHandle ("sendStart");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetAlternateKeyMask_ = "setAlternateKeyMask:";
		static readonly IntPtr selSetAlternateKeyMask_Handle = ObjCRuntime.Selector.GetHandle ("setAlternateKeyMask:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetBooleanSettingForIdentifier_WithValue_ = "setBooleanSettingForIdentifier:withValue:";
		static readonly IntPtr selSetBooleanSettingForIdentifier_WithValue_Handle = ObjCRuntime.Selector.GetHandle ("setBooleanSettingForIdentifier:withValue:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetCommandKeyMask_ = "setCommandKeyMask:";
		static readonly IntPtr selSetCommandKeyMask_Handle = ObjCRuntime.Selector.GetHandle ("setCommandKeyMask:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetContext_ = "setContext:";
		static readonly IntPtr selSetContext_Handle = ObjCRuntime.Selector.GetHandle ("setContext:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetControlKeyMask_ = "setControlKeyMask:";
		static readonly IntPtr selSetControlKeyMask_Handle = ObjCRuntime.Selector.GetHandle ("setControlKeyMask:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetDelegate_ = "setDelegate:";
		static readonly IntPtr selSetDelegate_Handle = ObjCRuntime.Selector.GetHandle ("setDelegate:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetInt32SettingForIdentifier_WithValue_ = "setInt32SettingForIdentifier:withValue:";
		static readonly IntPtr selSetInt32SettingForIdentifier_WithValue_Handle = ObjCRuntime.Selector.GetHandle ("setInt32SettingForIdentifier:withValue:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetInt64SettingForIdentifier_WithValue_ = "setInt64SettingForIdentifier:withValue:";
		static readonly IntPtr selSetInt64SettingForIdentifier_WithValue_Handle = ObjCRuntime.Selector.GetHandle ("setInt64SettingForIdentifier:withValue:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetIntegerSettingForIdentifier_WithValue_ = "setIntegerSettingForIdentifier:withValue:";
		static readonly IntPtr selSetIntegerSettingForIdentifier_WithValue_Handle = ObjCRuntime.Selector.GetHandle ("setIntegerSettingForIdentifier:withValue:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetInvertHungarianCharacter_ = "setInvertHungarianCharacter:";
		static readonly IntPtr selSetInvertHungarianCharacter_Handle = ObjCRuntime.Selector.GetHandle ("setInvertHungarianCharacter:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetIsReadOnly_ = "setIsReadOnly:";
		static readonly IntPtr selSetIsReadOnly_Handle = ObjCRuntime.Selector.GetHandle ("setIsReadOnly:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetLoadBalanceInfo_ = "setLoadBalanceInfo:";
		static readonly IntPtr selSetLoadBalanceInfo_Handle = ObjCRuntime.Selector.GetHandle ("setLoadBalanceInfo:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetMappedShortcuts_ = "setMappedShortcuts:";
		static readonly IntPtr selSetMappedShortcuts_Handle = ObjCRuntime.Selector.GetHandle ("setMappedShortcuts:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetShiftKeyMask_ = "setShiftKeyMask:";
		static readonly IntPtr selSetShiftKeyMask_Handle = ObjCRuntime.Selector.GetHandle ("setShiftKeyMask:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selSetStringSettingForIdentifier_WithValue_ = "setStringSettingForIdentifier:withValue:";
		static readonly IntPtr selSetStringSettingForIdentifier_WithValue_Handle = ObjCRuntime.Selector.GetHandle ("setStringSettingForIdentifier:withValue:");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selShiftKeyMask = "shiftKeyMask";
		static readonly IntPtr selShiftKeyMaskHandle = ObjCRuntime.Selector.GetHandle ("shiftKeyMask");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selStart = "start";
		static readonly IntPtr selStartHandle = ObjCRuntime.Selector.GetHandle ("start");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		const string selStop = "stop";
		static readonly IntPtr selStopHandle = ObjCRuntime.Selector.GetHandle ("stop");
		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		static readonly IntPtr class_ptr = ObjCRuntime.Class.GetHandle ("FreeRDPClientProtocol");

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::Foundation.Export ("init")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_27_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol__ctor", typeof (__Registrar_Callbacks__))]
		public FreeRDPClientProtocol () : base (NSObjectFlag.Empty)
		{
			IsDirectBinding = GetType () == typeof (FreeRDPClientProtocol);
			if (IsDirectBinding) {
				InitializeHandle (global::API.Messaging.IntPtr_objc_msgSend ((IntPtr) this.Handle, ObjCRuntime.Selector.GetHandle ("init")), "init");
			} else {
				InitializeHandle (global::API.Messaging.IntPtr_objc_msgSendSuper ((IntPtr) this.SuperHandle, ObjCRuntime.Selector.GetHandle ("init")), "init");
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public FreeRDPClientProtocol (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType () == typeof (FreeRDPClientProtocol);
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public FreeRDPClientProtocol (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType () == typeof (FreeRDPClientProtocol);
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("addServerDrive:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_28_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_AddServerDrive", typeof (__Registrar_Callbacks__))]
		public virtual void AddServerDrive (Foundation.NSObject drive)
		{
			var nativedrive = drive.GetNonNullHandle (nameof (drive));
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_IntPtr (this.Handle, selAddServerDrive_Handle, nativedrive);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_IntPtr (this.SuperHandle, selAddServerDrive_Handle, nativedrive);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("configure")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_29_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Configure", typeof (__Registrar_Callbacks__))]
		public virtual bool Configure ()
		{
			if (IsDirectBinding) {
				return global::API.Messaging.bool_objc_msgSend (this.Handle, selConfigureHandle);
			} else {
				return global::API.Messaging.bool_objc_msgSendSuper (this.SuperHandle, selConfigureHandle);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("getBooleanSettingForIdentifier:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_30_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetBooleanSetting", typeof (__Registrar_Callbacks__))]
		public virtual bool GetBooleanSetting (int identifier)
		{
			if (IsDirectBinding) {
				return global::API.Messaging.bool_objc_msgSend_int (this.Handle, selGetBooleanSettingForIdentifier_Handle, identifier);
			} else {
				return global::API.Messaging.bool_objc_msgSendSuper_int (this.SuperHandle, selGetBooleanSettingForIdentifier_Handle, identifier);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("getErrorInfoString:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_31_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetErrorInfo", typeof (__Registrar_Callbacks__))]
		public virtual string GetErrorInfo (int code)
		{
			if (IsDirectBinding) {
				return CoreFoundation.CFString.FromHandle (global::API.Messaging.IntPtr_objc_msgSend_int (this.Handle, selGetErrorInfoString_Handle, code));
			} else {
				return CoreFoundation.CFString.FromHandle (global::API.Messaging.IntPtr_objc_msgSendSuper_int (this.SuperHandle, selGetErrorInfoString_Handle, code));
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("getInt32SettingForIdentifier:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_32_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetInt32Setting", typeof (__Registrar_Callbacks__))]
		public virtual uint GetInt32Setting (int identifier)
		{
			if (IsDirectBinding) {
				return global::API.Messaging.UInt32_objc_msgSend_int (this.Handle, selGetInt32SettingForIdentifier_Handle, identifier);
			} else {
				return global::API.Messaging.UInt32_objc_msgSendSuper_int (this.SuperHandle, selGetInt32SettingForIdentifier_Handle, identifier);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("getInt64SettingForIdentifier:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_33_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetInt64Setting", typeof (__Registrar_Callbacks__))]
		public virtual ulong GetInt64Setting (int identifier)
		{
			if (IsDirectBinding) {
				return global::API.Messaging.UInt64_objc_msgSend_int (this.Handle, selGetInt64SettingForIdentifier_Handle, identifier);
			} else {
				return global::API.Messaging.UInt64_objc_msgSendSuper_int (this.SuperHandle, selGetInt64SettingForIdentifier_Handle, identifier);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("getIntegerSettingForIdentifier:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_34_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetIntegerSetting", typeof (__Registrar_Callbacks__))]
		public virtual int GetIntegerSetting (int identifier)
		{
			if (IsDirectBinding) {
				return global::API.Messaging.int_objc_msgSend_int (this.Handle, selGetIntegerSettingForIdentifier_Handle, identifier);
			} else {
				return global::API.Messaging.int_objc_msgSendSuper_int (this.SuperHandle, selGetIntegerSettingForIdentifier_Handle, identifier);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("getStringSettingForIdentifier:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_35_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetStringSetting", typeof (__Registrar_Callbacks__))]
		public virtual string GetStringSetting (int identifier)
		{
			if (IsDirectBinding) {
				return CoreFoundation.CFString.FromHandle (global::API.Messaging.IntPtr_objc_msgSend_int (this.Handle, selGetStringSettingForIdentifier_Handle, identifier));
			} else {
				return CoreFoundation.CFString.FromHandle (global::API.Messaging.IntPtr_objc_msgSendSuper_int (this.SuperHandle, selGetStringSettingForIdentifier_Handle, identifier));
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("initLoggingWithFilter:filePath:fileName:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_36_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_InitLogging", typeof (__Registrar_Callbacks__))]
		public virtual void InitLogging (string filter, string filePath, string fileName)
		{
			if (filter is null)
				ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (filter));
			if (filePath is null)
				ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (filePath));
			if (fileName is null)
				ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (fileName));
			var nsfilter = CoreFoundation.CFString.CreateNative (filter);
			var nsfilePath = CoreFoundation.CFString.CreateNative (filePath);
			var nsfileName = CoreFoundation.CFString.CreateNative (fileName);
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_IntPtr_IntPtr_IntPtr (this.Handle, selInitLoggingWithFilter_FilePath_FileName_Handle, nsfilter, nsfilePath, nsfileName);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_IntPtr_IntPtr_IntPtr (this.SuperHandle, selInitLoggingWithFilter_FilePath_FileName_Handle, nsfilter, nsfilePath, nsfileName);
			}
			CoreFoundation.CFString.ReleaseNative (nsfilter);
			CoreFoundation.CFString.ReleaseNative (nsfilePath);
			CoreFoundation.CFString.ReleaseNative (nsfileName);
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("restart")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_37_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Restart", typeof (__Registrar_Callbacks__))]
		public virtual void Restart ()
		{
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend (this.Handle, selRestartHandle);
			} else {
				global::API.Messaging.void_objc_msgSendSuper (this.SuperHandle, selRestartHandle);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("sendAppSwitch")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_38_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendAppSwitch", typeof (__Registrar_Callbacks__))]
		public virtual void SendAppSwitch ()
		{
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend (this.Handle, selSendAppSwitchHandle);
			} else {
				global::API.Messaging.void_objc_msgSendSuper (this.SuperHandle, selSendAppSwitchHandle);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("sendCtrlAltDelete")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_39_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendCtrlAltDelete", typeof (__Registrar_Callbacks__))]
		public virtual void SendCtrlAltDelete ()
		{
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend (this.Handle, selSendCtrlAltDeleteHandle);
			} else {
				global::API.Messaging.void_objc_msgSendSuper (this.SuperHandle, selSendCtrlAltDeleteHandle);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("sendKey:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_40_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendKey", typeof (__Registrar_Callbacks__))]
		public virtual void SendKey (ushort key)
		{
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_UInt16 (this.Handle, selSendKey_Handle, key);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_UInt16 (this.SuperHandle, selSendKey_Handle, key);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("sendKey:withModifier:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_41_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendKey", typeof (__Registrar_Callbacks__))]
		public virtual void SendKey (ushort key, ushort modifier)
		{
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_UInt16_UInt16 (this.Handle, selSendKey_WithModifier_Handle, key, modifier);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_UInt16_UInt16 (this.SuperHandle, selSendKey_WithModifier_Handle, key, modifier);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("sendKeystrokes:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_42_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendKeystrokes", typeof (__Registrar_Callbacks__))]
		public virtual void SendKeystrokes (string keys)
		{
			if (keys is null)
				ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (keys));
			var nskeys = CoreFoundation.CFString.CreateNative (keys);
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_IntPtr (this.Handle, selSendKeystrokes_Handle, nskeys);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_IntPtr (this.SuperHandle, selSendKeystrokes_Handle, nskeys);
			}
			CoreFoundation.CFString.ReleaseNative (nskeys);
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("sendStart")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_43_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendStart", typeof (__Registrar_Callbacks__))]
		public virtual void SendStart ()
		{
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend (this.Handle, selSendStartHandle);
			} else {
				global::API.Messaging.void_objc_msgSendSuper (this.SuperHandle, selSendStartHandle);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("setBooleanSettingForIdentifier:withValue:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_44_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetBooleanSetting", typeof (__Registrar_Callbacks__))]
		public virtual int SetBooleanSetting (int identifier, bool value)
		{
			if (IsDirectBinding) {
				return global::API.Messaging.int_objc_msgSend_int_bool (this.Handle, selSetBooleanSettingForIdentifier_WithValue_Handle, identifier, value);
			} else {
				return global::API.Messaging.int_objc_msgSendSuper_int_bool (this.SuperHandle, selSetBooleanSettingForIdentifier_WithValue_Handle, identifier, value);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("setInt32SettingForIdentifier:withValue:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_45_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetInt32Setting", typeof (__Registrar_Callbacks__))]
		public virtual int SetInt32Setting (int identifier, uint value)
		{
			if (IsDirectBinding) {
				return global::API.Messaging.int_objc_msgSend_int_UInt32 (this.Handle, selSetInt32SettingForIdentifier_WithValue_Handle, identifier, value);
			} else {
				return global::API.Messaging.int_objc_msgSendSuper_int_UInt32 (this.SuperHandle, selSetInt32SettingForIdentifier_WithValue_Handle, identifier, value);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("setInt64SettingForIdentifier:withValue:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_46_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetInt64Setting", typeof (__Registrar_Callbacks__))]
		public virtual int SetInt64Setting (int identifier, ulong value)
		{
			if (IsDirectBinding) {
				return global::API.Messaging.int_objc_msgSend_int_UInt64 (this.Handle, selSetInt64SettingForIdentifier_WithValue_Handle, identifier, value);
			} else {
				return global::API.Messaging.int_objc_msgSendSuper_int_UInt64 (this.SuperHandle, selSetInt64SettingForIdentifier_WithValue_Handle, identifier, value);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("setIntegerSettingForIdentifier:withValue:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_47_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetIntegerSetting", typeof (__Registrar_Callbacks__))]
		public virtual int SetIntegerSetting (int identifier, int value)
		{
			if (IsDirectBinding) {
				return global::API.Messaging.int_objc_msgSend_int_int (this.Handle, selSetIntegerSettingForIdentifier_WithValue_Handle, identifier, value);
			} else {
				return global::API.Messaging.int_objc_msgSendSuper_int_int (this.SuperHandle, selSetIntegerSettingForIdentifier_WithValue_Handle, identifier, value);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("setIsReadOnly:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_48_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetIsReadOnly", typeof (__Registrar_Callbacks__))]
		public virtual void SetIsReadOnly (bool isReadOnly)
		{
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_bool (this.Handle, selSetIsReadOnly_Handle, isReadOnly);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_bool (this.SuperHandle, selSetIsReadOnly_Handle, isReadOnly);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("setLoadBalanceInfo:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_49_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetLoadBalanceInfo", typeof (__Registrar_Callbacks__))]
		public virtual void SetLoadBalanceInfo (string info)
		{
			if (info is null)
				ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (info));
			var nsinfo = CoreFoundation.CFString.CreateNative (info);
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend_IntPtr (this.Handle, selSetLoadBalanceInfo_Handle, nsinfo);
			} else {
				global::API.Messaging.void_objc_msgSendSuper_IntPtr (this.SuperHandle, selSetLoadBalanceInfo_Handle, nsinfo);
			}
			CoreFoundation.CFString.ReleaseNative (nsinfo);
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("setStringSettingForIdentifier:withValue:")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_50_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetStringSetting", typeof (__Registrar_Callbacks__))]
		public virtual int SetStringSetting (int identifier, string value)
		{
			if (value is null)
				ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (value));
			var nsvalue = CoreFoundation.CFString.CreateNative (value);
			int ret;
			if (IsDirectBinding) {
				ret = global::API.Messaging.int_objc_msgSend_int_IntPtr (this.Handle, selSetStringSettingForIdentifier_WithValue_Handle, identifier, nsvalue);
			} else {
				ret = global::API.Messaging.int_objc_msgSendSuper_int_IntPtr (this.SuperHandle, selSetStringSettingForIdentifier_WithValue_Handle, identifier, nsvalue);
			}
			CoreFoundation.CFString.ReleaseNative (nsvalue);
			return ret;
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("start")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_51_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Start", typeof (__Registrar_Callbacks__))]
		public virtual void Start ()
		{
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend (this.Handle, selStartHandle);
			} else {
				global::API.Messaging.void_objc_msgSendSuper (this.SuperHandle, selStartHandle);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		[global::Foundation.Export ("stop")]
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_52_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Stop", typeof (__Registrar_Callbacks__))]
		public virtual void Stop ()
		{
			if (IsDirectBinding) {
				global::API.Messaging.void_objc_msgSend (this.Handle, selStopHandle);
			} else {
				global::API.Messaging.void_objc_msgSendSuper (this.SuperHandle, selStopHandle);
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual AppKit.NSEventModifierMask AlternateKeyMask {
			[global::Foundation.Export ("alternateKeyMask")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_53_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_AlternateKeyMask", typeof (__Registrar_Callbacks__))]
			get {
				AppKit.NSEventModifierMask ret;
				if (IsDirectBinding) {
					ret = (AppKit.NSEventModifierMask) (ulong) global::API.Messaging.UIntPtr_objc_msgSend (this.Handle, selAlternateKeyMaskHandle);
				} else {
					ret = (AppKit.NSEventModifierMask) (ulong) global::API.Messaging.UIntPtr_objc_msgSendSuper (this.SuperHandle, selAlternateKeyMaskHandle);
				}
				return ret;
			}
			[global::Foundation.Export ("setAlternateKeyMask:")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_54_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_AlternateKeyMask", typeof (__Registrar_Callbacks__))]
			set {
				if (IsDirectBinding) {
					global::API.Messaging.void_objc_msgSend_UIntPtr (this.Handle, selSetAlternateKeyMask_Handle, (nuint) (ulong) value);
				} else {
					global::API.Messaging.void_objc_msgSendSuper_UIntPtr (this.SuperHandle, selSetAlternateKeyMask_Handle, (nuint) (ulong) value);
				}
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual AppKit.NSEventModifierMask CommandKeyMask {
			[global::Foundation.Export ("commandKeyMask")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_55_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_CommandKeyMask", typeof (__Registrar_Callbacks__))]
			get {
				AppKit.NSEventModifierMask ret;
				if (IsDirectBinding) {
					ret = (AppKit.NSEventModifierMask) (ulong) global::API.Messaging.UIntPtr_objc_msgSend (this.Handle, selCommandKeyMaskHandle);
				} else {
					ret = (AppKit.NSEventModifierMask) (ulong) global::API.Messaging.UIntPtr_objc_msgSendSuper (this.SuperHandle, selCommandKeyMaskHandle);
				}
				return ret;
			}
			[global::Foundation.Export ("setCommandKeyMask:")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_56_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_CommandKeyMask", typeof (__Registrar_Callbacks__))]
			set {
				if (IsDirectBinding) {
					global::API.Messaging.void_objc_msgSend_UIntPtr (this.Handle, selSetCommandKeyMask_Handle, (nuint) (ulong) value);
				} else {
					global::API.Messaging.void_objc_msgSendSuper_UIntPtr (this.SuperHandle, selSetCommandKeyMask_Handle, (nuint) (ulong) value);
				}
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual nint Context {
			[global::Foundation.Export ("context")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_57_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_Context", typeof (__Registrar_Callbacks__))]
			get {
				if (IsDirectBinding) {
					return global::API.Messaging.IntPtr_objc_msgSend (this.Handle, selContextHandle);
				} else {
					return global::API.Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, selContextHandle);
				}
			}
			[global::Foundation.Export ("setContext:")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_58_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_Context", typeof (__Registrar_Callbacks__))]
			set {
				if (IsDirectBinding) {
					global::API.Messaging.void_objc_msgSend_IntPtr (this.Handle, selSetContext_Handle, value);
				} else {
					global::API.Messaging.void_objc_msgSendSuper_IntPtr (this.SuperHandle, selSetContext_Handle, value);
				}
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual AppKit.NSEventModifierMask ControlKeyMask {
			[global::Foundation.Export ("controlKeyMask")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_59_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_ControlKeyMask", typeof (__Registrar_Callbacks__))]
			get {
				AppKit.NSEventModifierMask ret;
				if (IsDirectBinding) {
					ret = (AppKit.NSEventModifierMask) (ulong) global::API.Messaging.UIntPtr_objc_msgSend (this.Handle, selControlKeyMaskHandle);
				} else {
					ret = (AppKit.NSEventModifierMask) (ulong) global::API.Messaging.UIntPtr_objc_msgSendSuper (this.SuperHandle, selControlKeyMaskHandle);
				}
				return ret;
			}
			[global::Foundation.Export ("setControlKeyMask:")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_60_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_ControlKeyMask", typeof (__Registrar_Callbacks__))]
			set {
				if (IsDirectBinding) {
					global::API.Messaging.void_objc_msgSend_UIntPtr (this.Handle, selSetControlKeyMask_Handle, (nuint) (ulong) value);
				} else {
					global::API.Messaging.void_objc_msgSendSuper_UIntPtr (this.SuperHandle, selSetControlKeyMask_Handle, (nuint) (ulong) value);
				}
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual bool InvertHungarianCharacter {
			[global::Foundation.Export ("invertHungarianCharacter")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_61_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_InvertHungarianCharacter", typeof (__Registrar_Callbacks__))]
			get {
				if (IsDirectBinding) {
					return global::API.Messaging.bool_objc_msgSend (this.Handle, selInvertHungarianCharacterHandle);
				} else {
					return global::API.Messaging.bool_objc_msgSendSuper (this.SuperHandle, selInvertHungarianCharacterHandle);
				}
			}
			[global::Foundation.Export ("setInvertHungarianCharacter:")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_62_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_InvertHungarianCharacter", typeof (__Registrar_Callbacks__))]
			set {
				if (IsDirectBinding) {
					global::API.Messaging.void_objc_msgSend_bool (this.Handle, selSetInvertHungarianCharacter_Handle, value);
				} else {
					global::API.Messaging.void_objc_msgSendSuper_bool (this.SuperHandle, selSetInvertHungarianCharacter_Handle, value);
				}
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual bool IsConnected {
			[global::Foundation.Export ("isConnected")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_63_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_IsConnected", typeof (__Registrar_Callbacks__))]
			get {
				if (IsDirectBinding) {
					return global::API.Messaging.bool_objc_msgSend (this.Handle, selIsConnectedHandle);
				} else {
					return global::API.Messaging.bool_objc_msgSendSuper (this.SuperHandle, selIsConnectedHandle);
				}
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual Foundation.NSDictionary[] MappedShortcuts {
			[global::Foundation.Export ("mappedShortcuts")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_64_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_MappedShortcuts", typeof (__Registrar_Callbacks__))]
			get {
				Foundation.NSDictionary[] ret;
				if (IsDirectBinding) {
					ret = CoreFoundation.CFArray.ArrayFromHandle<Foundation.NSDictionary> (global::API.Messaging.IntPtr_objc_msgSend (this.Handle, selMappedShortcutsHandle));
				} else {
					ret = CoreFoundation.CFArray.ArrayFromHandle<Foundation.NSDictionary> (global::API.Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, selMappedShortcutsHandle));
				}
				return ret;
			}
			[global::Foundation.Export ("setMappedShortcuts:")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_65_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_MappedShortcuts", typeof (__Registrar_Callbacks__))]
			set {
				if (value is null)
					ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (value));
				var nsvalue = Foundation.NSArray.FromNSObjects (value);
				if (IsDirectBinding) {
					global::API.Messaging.void_objc_msgSend_IntPtr (this.Handle, selSetMappedShortcuts_Handle, nsvalue.Handle);
				} else {
					global::API.Messaging.void_objc_msgSendSuper_IntPtr (this.SuperHandle, selSetMappedShortcuts_Handle, nsvalue.Handle);
				}
				nsvalue.Dispose ();
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual AppKit.NSView RDPView {
			[global::Foundation.Export ("rdpView")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_66_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_RDPView", typeof (__Registrar_Callbacks__))]
			get {
				AppKit.NSView ret;
				if (IsDirectBinding) {
					ret = ObjCRuntime.Runtime.GetNSObject<AppKit.NSView> (global::API.Messaging.IntPtr_objc_msgSend (this.Handle, selRdpViewHandle));
				} else {
					ret = ObjCRuntime.Runtime.GetNSObject<AppKit.NSView> (global::API.Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, selRdpViewHandle));
				}
				return ret;
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual AppKit.NSEventModifierMask ShiftKeyMask {
			[global::Foundation.Export ("shiftKeyMask")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_67_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_ShiftKeyMask", typeof (__Registrar_Callbacks__))]
			get {
				AppKit.NSEventModifierMask ret;
				if (IsDirectBinding) {
					ret = (AppKit.NSEventModifierMask) (ulong) global::API.Messaging.UIntPtr_objc_msgSend (this.Handle, selShiftKeyMaskHandle);
				} else {
					ret = (AppKit.NSEventModifierMask) (ulong) global::API.Messaging.UIntPtr_objc_msgSendSuper (this.SuperHandle, selShiftKeyMaskHandle);
				}
				return ret;
			}
			[global::Foundation.Export ("setShiftKeyMask:")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_68_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_ShiftKeyMask", typeof (__Registrar_Callbacks__))]
			set {
				if (IsDirectBinding) {
					global::API.Messaging.void_objc_msgSend_UIntPtr (this.Handle, selSetShiftKeyMask_Handle, (nuint) (ulong) value);
				} else {
					global::API.Messaging.void_objc_msgSendSuper_UIntPtr (this.SuperHandle, selSetShiftKeyMask_Handle, (nuint) (ulong) value);
				}
			}
		}

		[global::ObjCRuntime.BindingImpl (global::ObjCRuntime.BindingImplOptions.Optimizable)]
		public virtual NSObject WeakDelegate {
			[global::Foundation.Export ("delegate")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_69_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_WeakDelegate", typeof (__Registrar_Callbacks__))]
			get {
				NSObject ret;
				if (IsDirectBinding) {
					ret = ObjCRuntime.Runtime.GetNSObject (global::API.Messaging.IntPtr_objc_msgSend (this.Handle, selDelegateHandle));
				} else {
					ret = ObjCRuntime.Runtime.GetNSObject (global::API.Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, selDelegateHandle));
				}
				return ret;
			}
			[global::Foundation.Export ("setDelegate:")]
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency ("callback_70_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_WeakDelegate", typeof (__Registrar_Callbacks__))]
			set {
				var nativevalue = value.GetNonNullHandle (nameof (value));
				if (IsDirectBinding) {
					global::API.Messaging.void_objc_msgSend_IntPtr (this.Handle, selSetDelegate_Handle, nativevalue);
				} else {
					global::API.Messaging.void_objc_msgSendSuper_IntPtr (this.SuperHandle, selSetDelegate_Handle, nativevalue);
				}
			}
		}

		internal FreeRDPClientProtocol (IntPtr nativeHandle, ObjCRuntime.IManagedRegistrar dummy) : this ()
		{
			this.handle = nativeHandle;
			this.flags = (Foundation.NSObject.Flags)2;
		}
		public static new NSObject _Xamarin_ConstructNSObject (ObjCRuntime.NativeHandle nativeHandle)
		{
			return new FreeRDPClientProtocol (nativeHandle);
		}
		public static new ObjCRuntime.INativeObject _Xamarin_ConstructINativeObject (ObjCRuntime.NativeHandle nativeHandle, bool owns)
		{
			var ret = new FreeRDPClientProtocol (nativeHandle);
			if (owns)
				ObjCRuntime.Runtime.TryReleaseINativeObject (ret);
			return ret;
		}
		internal unsafe sealed class __Registrar_Callbacks__ {
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_27_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol__ctor")]
			public static ObjCRuntime.NativeHandle callback_27_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol__ctor (IntPtr pobj, IntPtr sel, byte *call_super, IntPtr *exception_gchandle)
			{
				ObjCRuntime.NativeHandle retval;
				try {
					if (global::ObjCRuntime.Runtime.HasNSObject (pobj) != 0) {
						*call_super = 1;
						return (global::ObjCRuntime.NativeHandle) pobj;
					}
					retval = new FreeRDPClientProtocol (pobj, null).GetHandle ();
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (ObjCRuntime.NativeHandle);
				}
				return retval;
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_28_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_AddServerDrive")]
			public static void callback_28_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_AddServerDrive (IntPtr pobj, IntPtr sel, IntPtr p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("AddServerDrive", new Type [] { typeof (global::Foundation.NSObject)}).MethodHandle, true);
					__target.AddServerDrive (global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSObject> (p0, sel, typeof (FreeRDPClientProtocol).GetMethod ("AddServerDrive", new Type [] { typeof (global::Foundation.NSObject)}).MethodHandle, false));
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_29_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Configure")]
			public static byte callback_29_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Configure (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("Configure", new Type [] { }).MethodHandle, true);
					var __result = __target.Configure ();
					return (byte) (__result ? 1 : 0);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (byte);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_30_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetBooleanSetting")]
			public static byte callback_30_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetBooleanSetting (IntPtr pobj, IntPtr sel, int p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("GetBooleanSetting", new Type [] { typeof (int)}).MethodHandle, true);
					var __result = __target.GetBooleanSetting (p0);
					return (byte) (__result ? 1 : 0);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (byte);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_31_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetErrorInfo")]
			public static ObjCRuntime.NativeHandle callback_31_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetErrorInfo (IntPtr pobj, IntPtr sel, int p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("GetErrorInfo", new Type [] { typeof (int)}).MethodHandle, true);
					var __result = __target.GetErrorInfo (p0);
					return CoreFoundation.CFString.CreateNative (__result);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (ObjCRuntime.NativeHandle);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_32_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetInt32Setting")]
			public static uint callback_32_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetInt32Setting (IntPtr pobj, IntPtr sel, int p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("GetInt32Setting", new Type [] { typeof (int)}).MethodHandle, true);
					var __result = __target.GetInt32Setting (p0);
					return __result;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (uint);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_33_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetInt64Setting")]
			public static ulong callback_33_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetInt64Setting (IntPtr pobj, IntPtr sel, int p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("GetInt64Setting", new Type [] { typeof (int)}).MethodHandle, true);
					var __result = __target.GetInt64Setting (p0);
					return __result;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (ulong);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_34_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetIntegerSetting")]
			public static int callback_34_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetIntegerSetting (IntPtr pobj, IntPtr sel, int p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("GetIntegerSetting", new Type [] { typeof (int)}).MethodHandle, true);
					var __result = __target.GetIntegerSetting (p0);
					return __result;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (int);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_35_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetStringSetting")]
			public static ObjCRuntime.NativeHandle callback_35_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_GetStringSetting (IntPtr pobj, IntPtr sel, int p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("GetStringSetting", new Type [] { typeof (int)}).MethodHandle, true);
					var __result = __target.GetStringSetting (p0);
					return CoreFoundation.CFString.CreateNative (__result);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (ObjCRuntime.NativeHandle);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_36_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_InitLogging")]
			public static void callback_36_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_InitLogging (IntPtr pobj, IntPtr sel, ObjCRuntime.NativeHandle p0, ObjCRuntime.NativeHandle p1, ObjCRuntime.NativeHandle p2, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("InitLogging", new Type [] { typeof (string), typeof (string), typeof (string)}).MethodHandle, true);
					__target.InitLogging (CoreFoundation.CFString.FromHandle (p0)!, CoreFoundation.CFString.FromHandle (p1)!, CoreFoundation.CFString.FromHandle (p2)!);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_37_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Restart")]
			public static void callback_37_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Restart (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("Restart", new Type [] { }).MethodHandle, true);
					__target.Restart ();
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_38_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendAppSwitch")]
			public static void callback_38_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendAppSwitch (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SendAppSwitch", new Type [] { }).MethodHandle, true);
					__target.SendAppSwitch ();
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_39_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendCtrlAltDelete")]
			public static void callback_39_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendCtrlAltDelete (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SendCtrlAltDelete", new Type [] { }).MethodHandle, true);
					__target.SendCtrlAltDelete ();
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_40_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendKey")]
			public static void callback_40_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendKey (IntPtr pobj, IntPtr sel, ushort p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SendKey", new Type [] { typeof (ushort)}).MethodHandle, true);
					__target.SendKey (p0);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_41_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendKey")]
			public static void callback_41_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendKey (IntPtr pobj, IntPtr sel, ushort p0, ushort p1, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SendKey", new Type [] { typeof (ushort), typeof (ushort)}).MethodHandle, true);
					__target.SendKey (p0, p1);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_42_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendKeystrokes")]
			public static void callback_42_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendKeystrokes (IntPtr pobj, IntPtr sel, ObjCRuntime.NativeHandle p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SendKeystrokes", new Type [] { typeof (string)}).MethodHandle, true);
					__target.SendKeystrokes (CoreFoundation.CFString.FromHandle (p0)!);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_43_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendStart")]
			public static void callback_43_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SendStart (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SendStart", new Type [] { }).MethodHandle, true);
					__target.SendStart ();
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_44_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetBooleanSetting")]
			public static int callback_44_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetBooleanSetting (IntPtr pobj, IntPtr sel, int p0, byte p1, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SetBooleanSetting", new Type [] { typeof (int), typeof (bool)}).MethodHandle, true);
					var __result = __target.SetBooleanSetting (p0, p1 != 0);
					return __result;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (int);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_45_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetInt32Setting")]
			public static int callback_45_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetInt32Setting (IntPtr pobj, IntPtr sel, int p0, uint p1, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SetInt32Setting", new Type [] { typeof (int), typeof (uint)}).MethodHandle, true);
					var __result = __target.SetInt32Setting (p0, p1);
					return __result;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (int);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_46_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetInt64Setting")]
			public static int callback_46_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetInt64Setting (IntPtr pobj, IntPtr sel, int p0, ulong p1, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SetInt64Setting", new Type [] { typeof (int), typeof (ulong)}).MethodHandle, true);
					var __result = __target.SetInt64Setting (p0, p1);
					return __result;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (int);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_47_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetIntegerSetting")]
			public static int callback_47_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetIntegerSetting (IntPtr pobj, IntPtr sel, int p0, int p1, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SetIntegerSetting", new Type [] { typeof (int), typeof (int)}).MethodHandle, true);
					var __result = __target.SetIntegerSetting (p0, p1);
					return __result;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (int);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_48_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetIsReadOnly")]
			public static void callback_48_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetIsReadOnly (IntPtr pobj, IntPtr sel, byte p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SetIsReadOnly", new Type [] { typeof (bool)}).MethodHandle, true);
					__target.SetIsReadOnly (p0 != 0);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_49_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetLoadBalanceInfo")]
			public static void callback_49_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetLoadBalanceInfo (IntPtr pobj, IntPtr sel, ObjCRuntime.NativeHandle p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SetLoadBalanceInfo", new Type [] { typeof (string)}).MethodHandle, true);
					__target.SetLoadBalanceInfo (CoreFoundation.CFString.FromHandle (p0)!);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_50_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetStringSetting")]
			public static int callback_50_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_SetStringSetting (IntPtr pobj, IntPtr sel, int p0, ObjCRuntime.NativeHandle p1, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("SetStringSetting", new Type [] { typeof (int), typeof (string)}).MethodHandle, true);
					var __result = __target.SetStringSetting (p0, CoreFoundation.CFString.FromHandle (p1)!);
					return __result;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (int);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_51_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Start")]
			public static void callback_51_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Start (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("Start", new Type [] { }).MethodHandle, true);
					__target.Start ();
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_52_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Stop")]
			public static void callback_52_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_Stop (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("Stop", new Type [] { }).MethodHandle, true);
					__target.Stop ();
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_53_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_AlternateKeyMask")]
			public static AppKit.NSEventModifierMask callback_53_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_AlternateKeyMask (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_AlternateKeyMask", new Type [] { }).MethodHandle, true);
					return __target.AlternateKeyMask;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (AppKit.NSEventModifierMask);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_54_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_AlternateKeyMask")]
			public static void callback_54_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_AlternateKeyMask (IntPtr pobj, IntPtr sel, AppKit.NSEventModifierMask p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("set_AlternateKeyMask", new Type [] { typeof (AppKit.NSEventModifierMask)}).MethodHandle, true);
					__target.AlternateKeyMask = p0;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_55_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_CommandKeyMask")]
			public static AppKit.NSEventModifierMask callback_55_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_CommandKeyMask (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_CommandKeyMask", new Type [] { }).MethodHandle, true);
					return __target.CommandKeyMask;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (AppKit.NSEventModifierMask);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_56_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_CommandKeyMask")]
			public static void callback_56_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_CommandKeyMask (IntPtr pobj, IntPtr sel, AppKit.NSEventModifierMask p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("set_CommandKeyMask", new Type [] { typeof (AppKit.NSEventModifierMask)}).MethodHandle, true);
					__target.CommandKeyMask = p0;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_57_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_Context")]
			public static IntPtr callback_57_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_Context (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_Context", new Type [] { }).MethodHandle, true);
					return __target.Context;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (IntPtr);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_58_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_Context")]
			public static void callback_58_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_Context (IntPtr pobj, IntPtr sel, IntPtr p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("set_Context", new Type [] { typeof (IntPtr)}).MethodHandle, true);
					__target.Context = p0;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_59_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_ControlKeyMask")]
			public static AppKit.NSEventModifierMask callback_59_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_ControlKeyMask (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_ControlKeyMask", new Type [] { }).MethodHandle, true);
					return __target.ControlKeyMask;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (AppKit.NSEventModifierMask);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_60_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_ControlKeyMask")]
			public static void callback_60_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_ControlKeyMask (IntPtr pobj, IntPtr sel, AppKit.NSEventModifierMask p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("set_ControlKeyMask", new Type [] { typeof (AppKit.NSEventModifierMask)}).MethodHandle, true);
					__target.ControlKeyMask = p0;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_61_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_InvertHungarianCharacter")]
			public static byte callback_61_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_InvertHungarianCharacter (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_InvertHungarianCharacter", new Type [] { }).MethodHandle, true);
					var __result = __target.InvertHungarianCharacter;
					return (byte) (__result ? 1 : 0);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (byte);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_62_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_InvertHungarianCharacter")]
			public static void callback_62_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_InvertHungarianCharacter (IntPtr pobj, IntPtr sel, byte p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("set_InvertHungarianCharacter", new Type [] { typeof (bool)}).MethodHandle, true);
					__target.InvertHungarianCharacter = p0 != 0;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_63_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_IsConnected")]
			public static byte callback_63_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_IsConnected (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_IsConnected", new Type [] { }).MethodHandle, true);
					var __result = __target.IsConnected;
					return (byte) (__result ? 1 : 0);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (byte);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_64_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_MappedShortcuts")]
			public static ObjCRuntime.NativeHandle callback_64_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_MappedShortcuts (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_MappedShortcuts", new Type [] { }).MethodHandle, true);
					var __result = __target.MappedShortcuts;
					return global::ObjCRuntime.RegistrarHelper.ManagedArrayToNSArray (__result, false);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (ObjCRuntime.NativeHandle);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_65_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_MappedShortcuts")]
			public static void callback_65_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_MappedShortcuts (IntPtr pobj, IntPtr sel, ObjCRuntime.NativeHandle p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("set_MappedShortcuts", new Type [] { typeof (global::Foundation.NSDictionary[])}).MethodHandle, true);
					__target.MappedShortcuts = global::Foundation.NSArray.ArrayFromHandle<Foundation.NSDictionary>(p0);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_66_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_RDPView")]
			public static ObjCRuntime.NativeHandle callback_66_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_RDPView (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_RDPView", new Type [] { }).MethodHandle, true);
					var __result = __target.RDPView;
					return ObjCRuntime.Runtime.RetainAndAutoreleaseNSObject (__result);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (ObjCRuntime.NativeHandle);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_67_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_ShiftKeyMask")]
			public static AppKit.NSEventModifierMask callback_67_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_ShiftKeyMask (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_ShiftKeyMask", new Type [] { }).MethodHandle, true);
					return __target.ShiftKeyMask;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (AppKit.NSEventModifierMask);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_68_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_ShiftKeyMask")]
			public static void callback_68_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_ShiftKeyMask (IntPtr pobj, IntPtr sel, AppKit.NSEventModifierMask p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("set_ShiftKeyMask", new Type [] { typeof (AppKit.NSEventModifierMask)}).MethodHandle, true);
					__target.ShiftKeyMask = p0;
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_69_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_WeakDelegate")]
			public static ObjCRuntime.NativeHandle callback_69_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_get_WeakDelegate (IntPtr pobj, IntPtr sel, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("get_WeakDelegate", new Type [] { }).MethodHandle, true);
					var __result = __target.WeakDelegate;
					return ObjCRuntime.Runtime.RetainAndAutoreleaseNSObject (__result);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
					return default (ObjCRuntime.NativeHandle);
				}
			}
			[System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (EntryPoint="callback_70_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_WeakDelegate")]
			public static void callback_70_Daldevel_FreeRDP_Wrapper_FreeRDPClientProtocol_set_WeakDelegate (IntPtr pobj, IntPtr sel, IntPtr p0, IntPtr *exception_gchandle)
			{
				try {
					var __target = global::ObjCRuntime.Runtime.GetNSObject<FreeRDPClientProtocol> (pobj, sel, typeof (FreeRDPClientProtocol).GetMethod ("set_WeakDelegate", new Type [] { typeof (global::Foundation.NSObject)}).MethodHandle, true);
					__target.WeakDelegate = global::ObjCRuntime.Runtime.GetNSObject<global::Foundation.NSObject> (p0, sel, typeof (FreeRDPClientProtocol).GetMethod ("set_WeakDelegate", new Type [] { typeof (global::Foundation.NSObject)}).MethodHandle, false);
				} catch (global::System.Exception __exception) {
					*exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (__exception);
				}
			}
		} /* class __Registrar_Callbacks__ */
	} /* class FreeRDPClientProtocol */
} /* namespace Daldevel.FreeRDP.Wrapper */
