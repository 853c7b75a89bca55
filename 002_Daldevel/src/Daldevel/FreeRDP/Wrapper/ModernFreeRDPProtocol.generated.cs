using System.Diagnostics.CodeAnalysis;
using Foundation;
using ObjCRuntime;

namespace Daldevel.FreeRDP.Wrapper {
	// @interface ModernFreeRDPProtocol : NSObject
	[BaseType (typeof(NSObject))]
	interface ModernFreeRDPProtocol {
		// -(void)addRedirectedDriveWithName:(NSString *)name withPath:(NSString *)path;
		[Export ("addRedirectedDriveWithName:withPath:")]
		void AddRedirectedDrive ([NullAllowed] string name, [NullAllowed] string path);

		// -(uint32_t)connect;
		[Export ("connect")]
		uint Connect ();

		// -(void)disconnect;
		[Export ("disconnect")]
		void Disconnect ();

		// -(NSString *)getErrorInfoString:(int)code;
		[Export ("getErrorInfoString:")]
		string GetErrorInfoString (int code);

		// -(void)sendClipboardText:(NSString *)text;
		[Export ("sendClipboardText:")]
		void SendClipboard ([NullAllowed] string text);

		// -(BOOL)sendFocusInEventWithToggleStates:(int16_t)toggleStates;
		[Export ("sendFocusInEventWithToggleStates:")]
		bool SendFocusInEvent (short toggleStates);

		// -(void)sendKeyboardInputWithKeyFlags:(int)keyFlags withScancode:(uint32_t)scancode;
		[Export ("sendKeyboardInputWithKeyFlags:withScancode:")]
		void SendKeyboardInput (int keyFlags, uint scancode);

		// -(BOOL)sendMonitorLayoutWithWidth:(uint32_t)width withHeight:(uint32_t)height withDesktopScaleFactor:(uint32_t)desktopScaleFactor withDeviceScaleFactor:(uint32_t)deviceScaleFactor;
		[Export ("sendMonitorLayoutWithWidth:withHeight:withDesktopScaleFactor:withDeviceScaleFactor:")]
		bool SendMonitorLayout (uint width, uint height, uint desktopScaleFactor, uint deviceScaleFactor);

		// -(void)sendMouseInputWithFlags:(int)flags withX:(int)x withY:(int)y;
		[Export ("sendMouseInputWithFlags:withX:withY:")]
		void SendMouseInput (int flags, int x, int y);

		// -(void)sendOnVirtualChannelWithChannelName:(NSString *)channelName withData:(NSString *)data;
		[Export ("sendOnVirtualChannelWithChannelName:withData:")]
		void SendOnVirtualChannel (string channelName, string data);

		// -(BOOL)sendSynchronizeEventWithFlags:(uint32_t)flags;
		[Export ("sendSynchronizeEventWithFlags:")]
		bool SendSynchronizeEvent (uint flags);

		// -(void)sendUnicodeKeyboardInputWithUnicode:(int)unicode;
		[Export ("sendUnicodeKeyboardInputWithUnicode:")]
		void SendUnicodeKeyboardInput (int unicode);

		// -(void)setSettings:(NSMutableDictionary *)settings;
		[Export ("setSettings:")]
		void SetSettings (NSMutableDictionary settings);

		// -(void)setValue:(NSString *)value forName:(NSString *)name;
		[Export ("setValue:forName:")]
		void SetValue (string value, string name);

		// -(void)startUpdateProcess;
		[Export ("startUpdateProcess")]
		void StartUpdateProcess ();

		// -(NSString *)getConnectionError;
		[Export ("getConnectionError")]
		string GetConnectionError ();

		// -(BOOL)connected;
		[Export ("connected")]
		bool Connected { get; }

		// -(int)height;
		[Export ("height")]
		int Height { get; }

		// -(int)width;
		[Export ("width")]
		int Width { get; }
	}
}
