/*
 * Declares, for the .NET Objective-C binding generator, the managed surface of a native
 * NSObject-based type whose methods report remote desktop session events: credential and PIN
 * prompts, certificate and gateway checks, cursor, surface and region updates, server clipboard
 * text, errors and disconnection. Each C# method is tied to one Objective-C selector by its Export
 * string, and the comment above it repeats the native signature. Several members return answers to
 * the native side, such as credential dictionaries, consent booleans, an X509 verification int, a
 * cursor id and a PIN string.
 */
using Foundation;
using ObjCRuntime;

namespace Daldevel.FreeRDP.Wrapper
{
	/// <summary>
	/// BaseType(typeof(NSObject)) makes the generator emit a class deriving from NSObject, so this
	/// interface only describes the binding. Each Export string must match its selector exactly,
	/// with one colon per argument. For example, the three-argument authentication selector has
	/// three colons. A C# method can be renamed as long as its Export string stays the same.
	/// Parameter types must keep the native layout: int64_t maps to long, uint32_t to uint,
	/// NSString to string, and unsigned long maps to ulong, which is 64-bit on 64-bit Apple
	/// platforms.
	/// </summary>
	[BaseType (typeof(NSObject))]
	interface ModernRDMProtocol
	{
		// -(NSDictionary * _Nonnull)onAuthenticationWithUsername:(NSString * _Nonnull)username withPassword:(NSString * _Nonnull)password withDomain:(NSString * _Nonnull)domain;
		[Export ("onAuthenticationWithUsername:withPassword:withDomain:")]
		NSDictionary OnAuthentication (string username, string password, string domain);

		// -(void)onClientConnected;
		[Export ("onClientConnected")]
		void OnClientConnected ();

		// -(void)onDefaultCursor;
		[Export ("onDefaultCursor")]
		void OnDefaultCursor ();

		// -(void)onDesktopSizeChangedWithWidth:(int)width withHeight:(int)height;
		[Export ("onDesktopSizeChangedWithWidth:withHeight:")]
		void OnDesktopSizeChanged (int width, int height);

		// -(void)onDisconnectionCompleted;
		[Export ("onDisconnectionCompleted")]
		void OnDisconnectionCompleted ();

		// -(void)onErrorWithCode:(int)code;
		[Export ("onErrorWithCode:")]
		void OnError (int code);

		// -(int64_t)onFreeCursorWithId:(int64_t)id;
		[Export ("onFreeCursorWithId:")]
		long OnFreeCursor (long id);

		// -(NSDictionary * _Nonnull)onGatewayAuthenticationWithUsername:(NSString * _Nonnull)username withPassword:(NSString * _Nonnull)password withDomain:(NSString * _Nonnull)domain;
		[Export ("onGatewayAuthenticationWithUsername:withPassword:withDomain:")]
		NSDictionary OnGatewayAuthentication (string username, string password, string domain);

		// -(BOOL)onGatewayMessageWithType:(unsigned int)type displayMandatory:(BOOL)displayMandatory consentMandatory:(BOOL)consentMandatory message:(NSString * _Nonnull)message;
		[Export ("onGatewayMessageWithType:displayMandatory:consentMandatory:message:")]
		bool OnGatewayMessage (uint type, bool displayMandatory, bool consentMandatory, string message);

		// -(void)onJumpMessageReceivedWithChannelName:(NSString * _Nonnull)channelName withData:(NSString * _Nonnull)data;
		[Export ("onJumpMessageReceivedWithChannelName:withData:")]
		void OnJumpMessageReceived (string channelName, string data);

		// -(void)onNewCursorWithId:(int64_t)id withData:(int64_t)data withX:(uint32_t)x withY:(uint32_t)y withW:(uint32_t)w withH:(uint32_t)h withHotX:(uint32_t)hotX withHotY:(uint32_t)hotY;
		[Export ("onNewCursorWithId:withData:withX:withY:withW:withH:withHotX:withHotY:")]
		void OnNewCursor (long id, long data, uint x, uint y, uint w, uint h, uint hotX, uint hotY);

		// -(void)onRegionUpdatedWithX:(int)x withY:(int)y withWidth:(int)width withHeight:(int)height;
		[Export ("onRegionUpdatedWithX:withY:withWidth:withHeight:")]
		void OnRegionUpdated (int x, int y, int width, int height);

		// -(void)onServerClipboardWithText:(NSString * _Nonnull)text;
		[Export ("onServerClipboardWithText:")]
		void OnServerClipboard (string text);

		// -(void)onSetCursorWithId:(int64_t)id;
		[Export ("onSetCursorWithId:")]
		void OnSetCursor (long id);

		// -(void)onSurfaceCreatedWithId:(uint32_t)csid;
		[Export ("onSurfaceCreatedWithId:")]
		void OnSurfaceCreated (uint csid);

		// -(BOOL)onVerifyCertificateWithSubject:(NSString * _Nonnull)subject withIssuer:(NSString * _Nonnull)issuer withFingerprint:(NSString * _Nonnull)fingerprint;
		[Export ("onVerifyCertificateWithSubject:withIssuer:withFingerprint:")]
		bool OnVerifyCertificate (string subject, string issuer, string fingerprint);

		// -(int)onVerifyX509CertificateWithData:(NSString * _Nonnull)data withHostname:(NSString * _Nonnull)hostname withPort:(int)port withFlags:(uint32_t)flags;
		[Export ("onVerifyX509CertificateWithData:withHostname:withPort:withFlags:")]
		int OnVerifyX509Certificate (string data, string hostname, int port, uint flags);

		// -(void)onUserNotificationWithCorrelationId:(unsigned long)correlationId cancel:(BOOL)cancel message:(NSString * _Nonnull)message timeoutMs:(unsigned int)timeoutMs notificationMessage:(int)notificationMessage;
		[Export ("onUserNotificationWithCorrelationId:cancel:message:timeoutMs:notificationMessage:")]
		void OnUserNotification (ulong correlationId, bool cancel, string message, uint timeoutMs, int notificationMessage);

		// -(NSString * _Nonnull)onPinRequest;
		[Export ("onPinRequest")]
		NSString OnPinRequest ();
	}
}
