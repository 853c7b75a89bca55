using Foundation;
using ObjCRuntime;
using System;
using CoreGraphics;
using CoreFoundation;
using CoreAnimation;

namespace Daldevel.FreeRDP.Wrapper
{
	// @interface ModernFreeRDPClientWrapper : NSObject
	[BaseType(typeof(NSObject))]
	interface ModernFreeRDPClientWrapper
	{
		// -(instancetype _Nullable)initWithClient:(NSObject * _Nullable)client;
		[Export("initWithClient:")]
		IntPtr Constructor(NSObject client);

		// -(void)addRedirectedDriveWithName:(NSString *)name withPath:(NSString *)path returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("addRedirectedDriveWithName:withPath:returnException:")]
		void AddRedirectedDrive([NullAllowed] string name, [NullAllowed] string path, out NSException exception);

		// -(unsigned int)connectReturnException:(NSException * _Nullable * _Nullable)exception;
		[Export("connectReturnException:")]
		uint Connect(out NSException exception);

		// -(void)disconnectReturnException:(NSException * _Nullable * _Nullable)exception;
		[Export("disconnectReturnException:")]
		void Disconnect(out NSException exception);

		// -(BOOL)getConnectedReturnException:(NSException * _Nullable * _Nullable)exception;
		[Export("getConnectedReturnException:")]
		bool GetConnected(out NSException exception);

		// -(NSString * _Nullable)getErrorInfoString:(int)code returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("getErrorInfoString:returnException:")]
		string GetErrorInfoString(int code, out NSException exception);

		// -(int)getHeightReturnException:(NSException * _Nullable * _Nullable)exception;
		[Export("getHeightReturnException:")]
		int GetHeight(out NSException exception);

		// -(int)getWidthReturnException:(NSException * _Nullable * _Nullable)exception;
		[Export("getWidthReturnException:")]
		int GetWidth(out NSException exception);

		// -(void)sendClipboardText:(NSString *)text returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("sendClipboardText:returnException:")]
		void SendClipboard([NullAllowed] string text, out NSException exception);

		// -(BOOL)sendFocusInEventWithToggleStates:(short)toggleStates returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("sendFocusInEventWithToggleStates:returnException:")]
		bool SendFocusInEvent(short toggleStates, out NSException exception);

		// -(void)sendKeyboardInputWithKeyFlags:(int)keyFlags withScancode:(UInt32)scancode returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("sendKeyboardInputWithKeyFlags:withScancode:returnException:")]
		void SendKeyboardInput(int keyFlags, uint scancode, out NSException exception);

		// -(BOOL)sendMonitorLayoutWithWidth:(UInt32)width withHeight:(UInt32)height withDesktopScaleFactor:(UInt32)desktopScaleFactor withDeviceScaleFactor:(UInt32)deviceScaleFactor returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("sendMonitorLayoutWithWidth:withHeight:withDesktopScaleFactor:withDeviceScaleFactor:returnException:")]
		bool SendMonitorLayout(uint width, uint height, uint desktopScaleFactor, uint deviceScaleFactor, out NSException exception);

		// -(void)sendMouseInputWithFlags:(int)flags withX:(int)x withY:(int)y returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("sendMouseInputWithFlags:withX:withY:returnException:")]
		void SendMouseInput(int flags, int x, int y, out NSException exception);

		// -(void)sendOnVirtualChannelWithChannelName:(NSString *)channelName withData:(NSString *)data returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("sendOnVirtualChannelWithChannelName:withData:returnException:")]
		void SendOnVirtualChannel(string channelName, string data, out NSException exception);

		// -(BOOL)sendSynchronizeEventWithFlags:(UInt32)flags returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("sendSynchronizeEventWithFlags:returnException:")]
		bool SendSynchronizeEvent(uint flags, out NSException exception);

		// -(void)sendUnicodeKeyboardInputWithUnicode:(int)unicode returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("sendUnicodeKeyboardInputWithUnicode:returnException:")]
		void SendUnicodeKeyboardInput(int unicode, out NSException exception);

		// -(void)setSettings:(NSMutableDictionary * _Nullable)settings returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("setSettings:returnException:")]
		void SetSettings(NSMutableDictionary settings, out NSException exception);

		// -(void)setValue:(NSString *)value forName:(NSString *)name returnException:(NSException * _Nullable * _Nullable)exception;
		[Export("setValue:forName:returnException:")]
		void SetValue(string value, string name, out NSException exception);

		// -(void)startUpdateProcessReturnException:(NSException * _Nullable * _Nullable)exception;
		[Export("startUpdateProcessReturnException:")]
		void StartUpdateProcess(out NSException exception);

		// -(NSString * _Nullable)getConnectionErrorReturnException:(NSException * _Nullable * _Nullable)exception;
		[Export("getConnectionErrorReturnException:")]
		string GetConnectionError(out NSException exception);
	}
}
