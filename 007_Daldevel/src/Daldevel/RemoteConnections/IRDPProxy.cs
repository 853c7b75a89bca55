using Foundation;

namespace Daldevel.RemoteConnections;

/// <summary>
/// The RDP session as the helper serves it (RDPProxy) and as the app side drives it across processes (RDPProxyImplementation).
/// </summary>
public interface IRDPProxy
{
    bool Connected { get; }
    int Height { get; }
    int Width { get; }

    void SetSettings(NSMutableDictionary settings);
    void AddRedirectedDrive(string name, string path);
    uint Connect();
    void StartUpdateProcess();
    void Disconnect();
    string GetConnectionError();
    string GetErrorInfoString(int code);

    void SendKeyboardInput(int keyFlags, uint scancode);
    void SendUnicodeKeyboardInput(int unicode);
    void SendMouseInput(int flags, int x, int y);
    bool SendFocusInEvent(short toggleStates);
    bool SendSynchronizeEvent(uint flags);
    void SendClipboard(string text);
    bool SendMonitorLayout(uint width, uint height, uint desktopScaleFactor, uint deviceScaleFactor);
    void SendOnVirtualChannel(string channelName, string data);
}
