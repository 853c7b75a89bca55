/*
 * Lists the callbacks of an RDP session that the app answers: credential, PIN and certificate
 * prompts that return an answer, plus notices of connection state, screen updates, the clipboard
 * and cursors.
 */
using Daldevel.Rdp.Native;

namespace Daldevel.RemoteConnections;

/// <summary>
/// The app's side of an RDP session in the helper: the callbacks that the app serves (RDMProxy) and that the helper
/// calls across processes (RDMProxyImplementation).
/// </summary>
public interface IRDMProxy
{
    /// <summary>
    /// The ref parameters carry the current values in and let the app write its answer back in
    /// place.
    /// </summary>
    bool OnAuthentication(ref string username, ref string password, ref string domain);
    bool OnGatewayAuthentication(ref string username, ref string password, ref string domain);
    bool OnGatewayMessage(uint type, bool displayMandatory, bool consentMandatory, string message);
    bool OnVerifyCertificate(string subject, string issuer, string fingerprint);
    int OnVerifyX509Certificate(string data, string hostname, int port, uint flags);
    bool OnPinRequest(ref string pin);

    void OnClientConnected();
    void OnConnectionLost();
    void OnDisconnectionCompleted();
    void OnError(int code);
    void OnJumpMessageReceived(string channelName, string data);
    void OnRegionUpdated(int x, int y, int width, int height);
    void OnDesktopSizeChanged(int width, int height);
    void OnServerClipboard(string text);
    void OnSurfaceCreated(uint csid);
    void OnUserNotification(ulong correlationId, bool cancel, string message, uint timeoutMs, NativeRdp.UserNotificationMessage notificationMessage);

    /// <summary>
    /// A cursor is named by the long id it gets in OnNewCursor, and OnSetCursor and OnFreeCursor
    /// take that same id.
    /// </summary>
    void OnNewCursor(long id, long data, uint x, uint y, uint w, uint h, uint hotX, uint hotY);
    long OnFreeCursor(long id);
    void OnSetCursor(long id);
    void OnDefaultCursor();
}
