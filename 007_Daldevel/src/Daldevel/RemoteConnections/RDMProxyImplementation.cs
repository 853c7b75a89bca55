/*
 * Implements IRDMProxy by forwarding each callback to a ModernRDMClientWrapper built over the
 * given protocol. Each wrapper call reports an Objective-C failure through an out exception; when
 * it is non-null it is rethrown as RdpIpcException, otherwise the wrapper's result is returned
 * unchanged. The ref overloads for authentication and PIN requests turn the returned object into
 * updated arguments: a null result gives false and leaves the arguments as they were, otherwise
 * the values found are copied back and true is returned.
 */
using Daldevel.FreeRDP.Wrapper;
using Foundation;
using Daldevel.Rdp.Native;

namespace Daldevel.RemoteConnections;

public class RDMProxyImplementation : IRDMProxy
{
    readonly ModernRDMClientWrapper rdmClientWrapper;
    /// <summary>
    /// Shared keys used to read credentials out of the dictionaries returned by the authentication
    /// calls.
    /// </summary>
    static readonly NSString usernameKey = new NSString("username");
    static readonly NSString passwordKey = new NSString("password");
    static readonly NSString domainKey = new NSString("domain");

    /// <summary>
    /// Create a default ( empty ) RDM proxy object.
    /// </summary>
    public RDMProxyImplementation(ModernRDMProtocol rdmProtocol)
    {
        rdmClientWrapper = new ModernRDMClientWrapper(rdmProtocol);
    }

    /// <summary>
    /// Handle authentication challenge
    /// </summary>
    /// <param name="username">Client username</param>
    /// <param name="password">Client password</param>
    /// <param name="domain">Client domain</param>
    /// <returns>Dictionary with response, or null</returns>
    public NSDictionary OnAuthentication(string username, string password, string domain)
    {
        // The exception is checked before the result is used; a null dictionary without an
        // exception is passed back to the caller as is.
        var result = rdmClientWrapper.OnAuthentication(username, password, domain, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public bool OnAuthentication(ref string username, ref string password, ref string domain)
    {
        // Goes through the dictionary overload, so a wrapper exception surfaces here as
        // RdpIpcException.
        var result = OnAuthentication(username, password, domain);
        // A null result leaves all three ref arguments untouched.
        if (result == null)
        {
            return false;
        }

        // Each key is optional: a missing key keeps the caller's value. For example, a result
        // holding only username "bob" sets username to "bob", keeps password and domain as passed
        // in, and returns true.
        if (result.ContainsKey(usernameKey))
        {
            username = result.ValueForKey(usernameKey).ToString();
        }

        if (result.ContainsKey(passwordKey))
        {
            password = result.ValueForKey(passwordKey).ToString();
        }

        if (result.ContainsKey(domainKey))
        {
            domain = result.ValueForKey(domainKey).ToString();
        }

        return true;
    }

    public NSDictionary OnGatewayAuthentication(string username, string password, string domain)
    {
        // Same exception handling as OnAuthentication, but routed to the wrapper's gateway
        // authentication call.
        var result = rdmClientWrapper.OnGatewayAuthentication(username, password, domain, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    /// <summary>
    /// Same merge rules as the ref OnAuthentication overload: null result gives false, present keys
    /// overwrite, absent keys keep the caller's values.
    /// </summary>
    public bool OnGatewayAuthentication(ref string username, ref string password, ref string domain)
    {
        var result = OnGatewayAuthentication(username, password, domain);
        if (result == null)
        {
            return false;
        }

        if (result.ContainsKey(usernameKey))
        {
            username = result.ValueForKey(usernameKey).ToString();
        }

        if (result.ContainsKey(passwordKey))
        {
            password = result.ValueForKey(passwordKey).ToString();
        }

        if (result.ContainsKey(domainKey))
        {
            domain = result.ValueForKey(domainKey).ToString();
        }

        return true;
    }

    public bool OnGatewayMessage(uint type, bool displayMandatory, bool consentMandatory, string message)
    {
        // The wrapper's boolean answer is returned only when no exception was reported.
        var result = rdmClientWrapper.OnGatewayMessage(type, displayMandatory, consentMandatory, message, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public void OnConnectionLost()
    {
        // Methods with no result still check the out exception, so a failure is never silently
        // dropped.
        rdmClientWrapper.OnConnectionLost(out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnDisconnectionCompleted()
    {
        rdmClientWrapper.OnDisconnectionCompleted(out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnJumpMessageReceived(string channelName, string data)
    {
        rdmClientWrapper.OnJumpMessageReceived(channelName, data, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnError(int code)
    {
        rdmClientWrapper.OnError(code, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnRegionUpdated(int x, int y, int width, int height)
    {
        rdmClientWrapper.OnRegionUpdated(x, y, width, height, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnDesktopSizeChanged(int width, int height)
    {
        rdmClientWrapper.OnDesktopSizeChanged(width, height, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnServerClipboard(string text)
    {
        rdmClientWrapper.OnServerClipboard(text, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public bool OnVerifyCertificate(string subject, string issuer, string fingerprint)
    {
        // Returns the wrapper's boolean decision for the certificate, after the exception check.
        var result = rdmClientWrapper.OnVerifyCertificate(subject, issuer, fingerprint, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public int OnVerifyX509Certificate(string data, string hostname, int port, uint flags)
    {
        // The integer result from the wrapper is passed back without interpretation.
        var result = rdmClientWrapper.OnVerifyX509Certificate(data, hostname, port, flags, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public void OnNewCursor(long id, long data, uint x, uint y, uint w, uint h, uint hotX, uint hotY)
    {
        rdmClientWrapper.OnNewCursor(id, data, x, y, w, h, hotX, hotY, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public long OnFreeCursor(long id)
    {
        // The value returned by the wrapper for the freed cursor id is passed straight through.
        var result = rdmClientWrapper.OnFreeCursor(id, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public void OnSetCursor(long id)
    {
        rdmClientWrapper.OnSetCursor(id, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnDefaultCursor()
    {
        rdmClientWrapper.OnDefaultCursor(out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnClientConnected()
    {
        rdmClientWrapper.OnClientConnected(out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnSurfaceCreated(uint csid)
    {
        rdmClientWrapper.OnSurfaceCreated(csid, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void OnUserNotification(ulong correlationId, bool cancel, string message, uint timeoutMs, NativeRdp.UserNotificationMessage notificationMessage)
    {
        // The notification message enum is passed to the wrapper as its integer value.
        rdmClientWrapper.OnUserNotification(correlationId, cancel, message, timeoutMs, (int)notificationMessage, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public bool OnPinRequest(ref string pin)
    {
        // The wrapper returns an object rather than a string; a reported exception takes
        // precedence over any result.
        var result = rdmClientWrapper.OnPinRequest(out var nsException);
        if (nsException != null)
        {
            throw new RdpIpcException(nsException);
        }

        // A null result means no PIN was supplied; pin keeps its incoming value and false is
        // returned.
        if (result == null)
        {
            return false;
        }

        // The returned object's string form becomes the PIN.
        pin = result.ToString();

        return true;
    }
}
