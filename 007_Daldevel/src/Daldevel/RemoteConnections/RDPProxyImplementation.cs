/*
 * Implements IRDPProxy by forwarding every call to a ModernFreeRDPClientWrapper built over the
 * given protocol. Each wrapper method reports an Objective-C failure through an out exception; a
 * non-null one is rethrown as RdpIpcException before any result is returned, so callers only ever
 * see valid results or that exception. Results pass through unchanged, and nothing is cached here:
 * state such as Connected, Width and Height is queried from the wrapper on every read.
 */
using Daldevel.FreeRDP.Wrapper;
using Daldevel.Rdp.Native;
using Foundation;


namespace Daldevel.RemoteConnections;

public class RDPProxyImplementation : IRDPProxy
{
    /// <summary>
    /// The only state of this class; every member delegates to it.
    /// </summary>
    readonly ModernFreeRDPClientWrapper rdpClientWrapper;

    /// <summary>
    /// Create a default ( empty ) RDP proxy object.
    /// </summary>
    public RDPProxyImplementation(ModernFreeRDPProtocol rdpProtocol)
    {
        rdpClientWrapper = new ModernFreeRDPClientWrapper(rdpProtocol);
    }

    /// <summary>
    /// Each read asks the wrapper afresh, so even a property get can throw RdpIpcException.
    /// </summary>
    public bool Connected
    {
        get
        {
            var result = rdpClientWrapper.GetConnected(out var nsException);
            if (nsException != null)
                throw new RdpIpcException(nsException);

            return result;
        }
    }

    public int Height
    {
        get
        {
            // Height and Width are read separately, so two reads may observe different sessions if
            // the size changes in between.
            var result = rdpClientWrapper.GetHeight(out var nsException);
            if (nsException != null)
                throw new RdpIpcException(nsException);

            return result;
        }
    }

    public int Width
    {
        get
        {
            var result = rdpClientWrapper.GetWidth(out var nsException);
            if (nsException != null)
                throw new RdpIpcException(nsException);

            return result;
        }
    }


    public void AddRedirectedDrive(string name, string path)
    {
        rdpClientWrapper.AddRedirectedDrive(name, path, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public uint Connect()
    {
        // The wrapper's uint result is returned as is; this method gives it no meaning of its own.
        var result = rdpClientWrapper.Connect(out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public void Disconnect()
    {
        rdpClientWrapper.Disconnect(out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public string GetErrorInfoString(int code)
    {
        // Translates an error code through the wrapper; the string is returned only when no
        // exception was reported.
        var result = rdpClientWrapper.GetErrorInfoString(code, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public void SendClipboard(string text)
    {
        rdpClientWrapper.SendClipboard(text, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public bool SendFocusInEvent(short toggleStates)
    {
        // The wrapper's boolean result is passed back after the exception check, like the other
        // Send methods that return a value.
        var result = rdpClientWrapper.SendFocusInEvent(toggleStates, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public void SendKeyboardInput(int keyFlags, uint scancode)
    {
        rdpClientWrapper.SendKeyboardInput(keyFlags, scancode, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public bool SendMonitorLayout(uint width, uint height, uint desktopScaleFactor, uint deviceScaleFactor)
    {
        // All four layout values are forwarded unchanged; no scaling is applied here.
        var result = rdpClientWrapper.SendMonitorLayout(width, height, desktopScaleFactor, deviceScaleFactor, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public void SendMouseInput(int flags, int x, int y)
    {
        rdpClientWrapper.SendMouseInput(flags, x, y, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void SendOnVirtualChannel(string channelName, string data)
    {
        rdpClientWrapper.SendOnVirtualChannel(channelName, data, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public bool SendSynchronizeEvent(uint flags)
    {
        var result = rdpClientWrapper.SendSynchronizeEvent(flags, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;
    }

    public void SendUnicodeKeyboardInput(int unicode)
    {
        rdpClientWrapper.SendUnicodeKeyboardInput(unicode, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void SetSettings(NSMutableDictionary settings)
    {
        // The mutable settings dictionary is handed to the wrapper directly.
        rdpClientWrapper.SetSettings(settings, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void SetValue(string value, string name)
    {
        // Arguments are forwarded in value-then-name order, matching the wrapper's signature.
        rdpClientWrapper.SetValue(value, name, out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public void StartUpdateProcess()
    {
        // Like every void member, this still throws if the wrapper reported an exception.
        rdpClientWrapper.StartUpdateProcess(out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);
    }

    public string GetConnectionError()
    {
        // Returns the wrapper's connection error text after the exception check.
        var result = rdpClientWrapper.GetConnectionError(out var nsException);
        if (nsException != null)
            throw new RdpIpcException(nsException);

        return result;

    }
}
