/*
 * Exposes an RDP session to Objective-C: RDPProxy publishes exported selectors that forward
 * straight to the wrapped RDPSession. Its constructor wires the session's event hooks to private
 * callbacks, which relay each event to the RDMProxyImplementation. Cursor images are copied into
 * shared memory buffers named after the cursor id. Those buffers are tracked in a dictionary until
 * the free-cursor callback disposes them and hands back the original native pointer.
 * ViewController supplies the handle-based constructors the Objective-C runtime uses to create the
 * registered controller.
 */
using AppKit;
using UniformTypeIdentifiers;

using Daldevel.RemoteConnections;
using Daldevel.Rdp.Native;
using Foundation;
using ObjCRuntime;
using System.Runtime.InteropServices;

namespace FreeRDPSandboxed;

public class RDPProxy : NSObject, IRDPProxy
{
    private readonly RDPSession rdpSession;
    private readonly RDMProxyImplementation rdmProxy;

    /// <summary>
    /// Keyed by the native cursor id; each entry keeps the shared buffer to dispose later and the
    /// native pixel pointer that OnFreeCursor returns to the session.
    /// </summary>
    private readonly Dictionary<long, RDPCursor> cursors = new();

    public RDPProxy(RDPSession rdpSession, RDMProxyImplementation rdmProxy)
    {
        this.rdpSession = rdpSession;
        this.rdmProxy = rdmProxy;

        // Because the handlers are assigned in the constructor, they are in place before any
        // Connect call through this proxy can raise events.
        this.rdpSession.OnAuthentication = AuthenticateCallback;
        this.rdpSession.OnGatewayAuthentication = GatewayAuthenticateCallback;
        this.rdpSession.OnGatewayMessage = GatewayMessageCallback;
        this.rdpSession.OnConnectionLost = ConnectionLostCallback;
        this.rdpSession.OnJumpMessageReceived = JumpMessageReceivedCallback;
        this.rdpSession.OnDisconnectionCompleted = DisconnectionCompletedCallback;
        this.rdpSession.OnError = OnErrorCallback;
        this.rdpSession.OnRegionUpdated = RegionUpdatedCallback;
        this.rdpSession.OnDesktopSizeChanged = DesktopSizeChangedCallback;
        this.rdpSession.OnServerClipboard = ClipboardUpdateCallback;
        this.rdpSession.OnVerifyCertificate = VerifyCertificateCallback;
        this.rdpSession.OnVerifyX509Certificate = VerifyX509CertificateCallback;

        // Of these cursor hooks, only new and free do local work, managing the shared buffers;
        // set, default and surface creation are plain relays.
        this.rdpSession.OnNewCursor = OnNewCursor;
        this.rdpSession.OnFreeCursor = OnFreeCursor;
        this.rdpSession.OnSetCursor = OnSetCursor;
        this.rdpSession.OnDefaultCursor = OnDefaultCursor;
        this.rdpSession.OnSurfaceCreated = OnSurfaceCreated;

        this.rdpSession.OnUserNotification = OnUserNotificationCallback;

        this.rdpSession.OnPinRequest = OnPinRequestCallback;
    }

    [Export("connected")]
    public bool Connected => rdpSession.Connected;

    [Export("height")]
    public int Height => rdpSession.Height;

    [Export("width")]
    public int Width => rdpSession.Width;

    [Export("addRedirectedDriveWithName:withPath:")]
    public void AddRedirectedDrive(string name, string path)
    {
        rdpSession.AddRedirectedDrive(name, path);
    }

    [Export("connect")]
    public uint Connect()
    {
        return rdpSession.Connect();
    }

    [Export("disconnect")]
    public void Disconnect()
    {
        rdpSession.Disconnect();
    }

    [Export("getErrorInfoString:")]
    public string GetErrorInfoString(int code)
    {
        return rdpSession.GetErrorInfoString(code);
    }

    [Export("sendClipboardText:")]
    public void SendClipboard(string text)
    {
        rdpSession.SendClipboard(text);
    }

    [Export("sendFocusInEventWithToggleStates:")]
    public bool SendFocusInEvent(short toggleStates)
    {
        return rdpSession.SendFocusInEvent(toggleStates);
    }

    [Export("sendKeyboardInputWithKeyFlags:withScancode:")]
    public void SendKeyboardInput(int keyFlags, uint scancode)
    {
        rdpSession.SendKeyboardInput(keyFlags, scancode);
    }

    [Export("sendMouseInputWithFlags:withX:withY:")]
    public void SendMouseInput(int flags, int x, int y)
    {
        rdpSession.SendMouseInput(flags, x, y);
    }

    [Export("sendMonitorLayoutWithWidth:withHeight:withDesktopScaleFactor:withDeviceScaleFactor:")]
    public bool SendMonitorLayout(uint width, uint height, uint desktopScaleFactor, uint deviceScaleFactor)
    {
        return rdpSession.SendMonitorLayout(width, height, desktopScaleFactor, deviceScaleFactor);
    }

    [Export("sendOnVirtualChannelWithChannelName:withData:")]
    public void SendOnVirtualChannel(string channelName, string data)
    {
        rdpSession.SendOnVirtualChannel(channelName, data);
    }

    [Export("sendSynchronizeEventWithFlags:")]
    public bool SendSynchronizeEvent(uint flags)
    {
        return rdpSession.SendSynchronizeEvent(flags);
    }

    [Export("sendUnicodeKeyboardInputWithUnicode:")]
    public void SendUnicodeKeyboardInput(int unicode)
    {
        rdpSession.SendUnicodeKeyboardInput(unicode);
    }

    [Export("setSettings:")]
    public void SetSettings(NSMutableDictionary settings)
    {
        // The raw Objective-C dictionary is wrapped in RDPSettings before it reaches the session.
        rdpSession.SetSettings(new RDPSettings(settings));
    }

    [Export("startUpdateProcess")]
    public void StartUpdateProcess()
    {
        rdpSession.StartUpdateProcess();
    }

    [Export("getConnectionError")]
    public string GetConnectionError()
    {
        var error = rdpSession.GetConnectionError();
        // A missing error becomes an empty string rather than null, so the exported selector
        // always returns a string; otherwise the error's serialized form is returned.
        return error?.Serialize() ?? string.Empty;
    }

    #region Callbacks

    /// <summary>
    /// The ref parameters let rdmProxy overwrite the credentials in place, and the session sees
    /// those values together with the returned bool.
    /// </summary>
    private bool AuthenticateCallback(ref string username, ref string password, ref string domain)
    {
        return rdmProxy.OnAuthentication(ref username, ref password, ref domain);
    }

    private bool GatewayAuthenticateCallback(ref string username, ref string password, ref string domain)
    {
        return rdmProxy.OnGatewayAuthentication(ref username, ref password, ref domain);
    }

    private bool GatewayMessageCallback(uint type, bool displayMandatory, bool consentMandatory, string message)
    {
        return rdmProxy.OnGatewayMessage(type, displayMandatory, consentMandatory, message);
    }

    private void ConnectionLostCallback()
    {
        rdmProxy.OnConnectionLost();
    }

    private void DisconnectionCompletedCallback()
    {
        rdmProxy.OnDisconnectionCompleted();
    }

    private void JumpMessageReceivedCallback(string channelName, string data)
    {
        rdmProxy.OnJumpMessageReceived(channelName, data);
    }

    private void OnErrorCallback(int code)
    {
        rdmProxy.OnError(code);
    }

    private void RegionUpdatedCallback(int x, int y, int width, int height)
    {
        rdmProxy.OnRegionUpdated(x, y, width, height);
    }

    private void DesktopSizeChangedCallback(int width, int height)
    {
        rdmProxy.OnDesktopSizeChanged(width, height);
    }

    private bool VerifyCertificateCallback(string subject, string issuer, string fingerprint)
    {
        return rdmProxy.OnVerifyCertificate(subject, issuer, fingerprint);
    }

    /// <summary>
    /// The integer verdict from rdmProxy is passed back to the session unchanged.
    /// </summary>
    private int VerifyX509CertificateCallback(string data, string hostname, int port, uint flags)
    {
        return rdmProxy.OnVerifyX509Certificate(data, hostname, port, flags);
    }

    private void ClipboardUpdateCallback(string text)
    {
        rdmProxy.OnServerClipboard(text);
    }

    /// <summary>
    /// data is a native pointer to w by h pixels at four bytes each; a 32 by 32 cursor gives 32 *
    /// 32 * 4 = 4096 bytes.
    /// </summary>
    private void OnNewCursor(long id, long data, uint x, uint y, uint w, uint h, uint hotX, uint hotY)
    {
        int dataLength = (int)(w * h) * 4;

        byte[] dataBytes = new byte[dataLength];
        // The shared buffer is named with the id's decimal text, so cursor 7 maps to a buffer
        // named "7" that the other side can open by id.
        var memoryBuffer = SharedMemoryBuffer.NewInstanceCreate(id.ToString(), dataLength);

        // Pixels travel from native memory into a managed array and then into the shared buffer's
        // handle, because Marshal.Copy needs a managed array on one side.
        Marshal.Copy((IntPtr)data, dataBytes, 0, dataLength);
        Marshal.Copy(dataBytes, 0, memoryBuffer.Handle, dataLength);

        var cursor = new RDPCursor
        {
            buffer = memoryBuffer,
            data = data,
        };

        // Indexer assignment replaces any existing entry for the same id instead of throwing as
        // Add would.
        cursors[id] = cursor;

        // rdmProxy is notified only after the buffer is filled and recorded, so the pixels are
        // already in shared memory when it learns of the cursor.
        rdmProxy.OnNewCursor(id, data, x, y, w, h, hotX, hotY);
    }

    /// <summary>
    /// Notifies rdmProxy first, then disposes the buffer and returns the native pointer recorded at
    /// creation; an unknown id leaves the dictionary untouched and returns 0.
    /// </summary>
    private long OnFreeCursor(long id)
    {
        long oldData = 0;

        rdmProxy.OnFreeCursor(id);

        if (cursors.ContainsKey(id))
        {
            RDPCursor cursor = cursors[id];
            cursor.buffer.Dispose();
            oldData = cursor.data;

            cursors.Remove(id);
        }

        return oldData;
    }

    private void OnSetCursor(long id)
    {
        rdmProxy.OnSetCursor(id);
    }

    private void OnDefaultCursor()
    {
        rdmProxy.OnDefaultCursor();
    }

    private void OnSurfaceCreated(uint csid)
    {
        rdmProxy.OnSurfaceCreated(csid);
    }

    private void OnUserNotificationCallback(ulong correlationId, bool cancel, string message, uint timeoutMs, NativeRdp.UserNotificationMessage notificationMessage)
    {
        rdmProxy.OnUserNotification(correlationId, cancel, message, timeoutMs, notificationMessage);
    }

    /// <summary>
    /// The PIN is passed by reference so rdmProxy can supply it, and its bool result is returned to
    /// the session.
    /// </summary>
    private bool OnPinRequestCallback(ref string pin)
    {
        return rdmProxy.OnPinRequest(ref pin);
    }

    #endregion
}

/// <summary>
/// The Register attribute exposes this class to the Objective-C runtime under the name
/// ViewController, so native code can look it up by that name.
/// </summary>
[Register("ViewController")]
public class ViewController : NSViewController
{
    protected internal ViewController(NativeHandle handle) : base(handle) {}

    private void ReleaseDesignerOutlets()
    {
    }

    /// <summary>
    /// Factory the runtime can use to wrap an existing native instance in a managed ViewController.
    /// </summary>
    public static NSObject _Xamarin_ConstructNSObject(NativeHandle nativeHandle)
    {
        return new ViewController(nativeHandle);
    }

    public static INativeObject _Xamarin_ConstructINativeObject(NativeHandle nativeHandle, bool owns)
    {
        var obj = new ViewController(nativeHandle);
        // When owns is true the caller's reference is handed over, so the wrapper releases it once
        // to keep the native retain count balanced.
        if (obj is not null && owns)
            Runtime.TryReleaseINativeObject(obj);
        return obj;
    }
}
