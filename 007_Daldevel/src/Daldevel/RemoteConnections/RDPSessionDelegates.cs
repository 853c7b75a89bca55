/*
 * Declares the delegate types through which an RDP session hands its events to handlers: sign-in,
 * PIN and certificate questions, connection, error and gateway changes, drawing and desktop size,
 * clipboard and virtual channel data, pointer images and user notifications. The delegates that
 * return a value send the handler's answer back to the caller that raised the event.
 */
using Daldevel.Rdp.Native;

namespace Daldevel.RemoteConnections;

/// <summary>
/// The three strings are passed by reference, so the caller sees the values the handler writes into
/// them.
/// </summary>
public delegate bool OnAuthentication(ref string username, ref string password, ref string domain);
public delegate bool OnPreAuthentication();
public delegate void OnConnectionLost();
public delegate void OnJumpMessageReceived(string channelName, string data);
public delegate void OnSurfaceCreated(uint csid);
public delegate void OnDesktopSizeChanged(int width, int height);
public delegate void OnDisconnectionCompleted();
public delegate void OnError(int code);
public delegate bool OnGatewayMessage(uint type, bool displayMandatory, bool consentMandatory, string message);
public delegate void OnRegionUpdated(int x, int y, int width, int height);
public delegate void OnServerClipboard(string text);
public delegate bool OnVerifyCertificate(string subject, string issuer, string fingerprint);
public delegate int OnVerifyX509Certificate(string data, string hostname, int port, uint flags);
public delegate void OnNewCursor(long id, long data, uint x, uint y, uint w, uint h, uint hotX, uint hotY);
public delegate long OnFreeCursor(long id);
public delegate void OnSetCursor(long id);
public delegate void OnDefaultCursor();
public delegate void OnUserNotification(ulong correlationId, bool cancel, string message, uint timeoutMs,
    NativeRdp.UserNotificationMessage notificationMessage);
public delegate bool OnPinRequest(ref string pin);
public delegate void OnClientConnected();
