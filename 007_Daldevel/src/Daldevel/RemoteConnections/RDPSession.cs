/*
 * Runs one remote desktop session through a native RDP client wrapper. SetSettings and
 * AddRedirectedDrive supply the configuration; Connect builds the native session, allocates the
 * framebuffer and routes native events to the public delegate properties; StartUpdateProcess then
 * runs a background loop that pumps native events until the session ends. The framebuffer is
 * either an unmanaged or shared memory block, or, with unified memory, a GPU surface whose updated
 * regions are copied into a CPU block. A resize callback on a native thread swaps those buffers
 * under desktopSizeLock, which the update loop also holds while it passes the current buffer to
 * native code. Teardown goes through the run-once Cleanup, reached from the update loop, from
 * Connect after a Close during connect, or from Dispose when neither is active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using System.Threading;
using Foundation;
using Daldevel.Rdp;
using Daldevel.Rdp.Native;

namespace Daldevel.RemoteConnections;

/// <summary>
/// Native callbacks are forwarded to the public delegate properties; most of them are optional, and
/// a missing handler gives a fixed default answer.
/// </summary>
public class RDPSession : NSObject, IRDPSession
{
    /// <summary>
    /// Log tag for the messages this class writes through the native logger.
    /// </summary>
    private const string Tag = "Remote Desktop Manager";
    /// <summary>
    /// Status returned by Connect when the native session can't be created, when a buffer can't be
    /// allocated, or when a failed connect reports no error code.
    /// </summary>
    private const int PreConnectFailed = 131073;

    /// <summary>
    /// Maps drive name to local path; TryAdd keeps the first path given for a name. Connect applies
    /// these drives, so a drive added later only takes effect at the next Connect.
    /// </summary>
    private readonly Dictionary<string, string> redirectedDrives = new();
    private int height;

    private RDPSettings settings = new();

    private UnifiedMemoryBuffer? gpuBuffer;
    private IMemoryBuffer? memoryBuffer;

    private bool ipcContainer;
    /// <summary>
    /// Stays 0 until Cleanup first runs, then becomes 1; it is an int so that Interlocked.Exchange
    /// can let only one caller tear down.
    /// </summary>
    private int cleanedUp;
    /// <summary>
    /// Set by Close, possibly from another thread while Connect is blocked, and checked by Connect
    /// afterwards to decide whether to tear everything down.
    /// </summary>
    private volatile bool closed;
    /// <summary>
    /// True only while Connect runs; Dispose defers Cleanup while it is set.
    /// </summary>
    private volatile bool connectActive;
    private RdpError? connectError;

    /// <summary>
    /// Held by the resize callback while it replaces buffers and by the update loop while it passes
    /// the current buffer handle to native code, so the two never overlap.
    /// </summary>
    private readonly object desktopSizeLock = new();

    private bool running;
    /// <summary>
    /// True while UpdateProcess runs; Dispose skips Cleanup then and leaves it to the end of the
    /// loop.
    /// </summary>
    private bool updateProcessActive;
    private int width;

    /// <summary>
    /// Assigning disposes the previous surface first, so setting null releases it and a replacement
    /// never keeps the old one alive.
    /// </summary>
    private UnifiedMemoryBuffer? GPUBuffer
    {
        get => gpuBuffer;
        set
        {
            gpuBuffer?.Dispose();
            gpuBuffer = value;
        }
    }

    /// <summary>
    /// Same replace-and-dispose rule as GPUBuffer, for the CPU or shared memory block.
    /// </summary>
    private IMemoryBuffer? MemoryBuffer
    {
        get => memoryBuffer;
        set
        {
            memoryBuffer?.Dispose();
            memoryBuffer = value;
        }
    }

    /// <summary>
    /// True from StartUpdateProcess until Close, Disconnect, or the update loop ending after a lost
    /// connection.
    /// </summary>
    public bool Connected => running;

    public int Height
    {
        get => height;
        set => height = value;
    }

    public bool Launched => true;
    /// <summary>
    /// Names the shared memory block used when IPCContainer is true and unified memory is off; it
    /// must be non-null by then.
    /// </summary>
    public String? IPCContainderID { get; set; }

    public bool IPCContainer
    {
        get => ipcContainer;
        set => ipcContainer = value;
    }

    public OnAuthentication? OnAuthentication { get; set; }
    public OnPreAuthentication? OnPreAuthentication { get; set; }
    public OnConnectionLost? OnConnectionLost { get; set; }
    public OnJumpMessageReceived? OnJumpMessageReceived { get; set; }
    public OnSurfaceCreated? OnSurfaceCreated { get; set; }
    public OnDesktopSizeChanged? OnDesktopSizeChanged { get; set; }
    public OnDisconnectionCompleted? OnDisconnectionCompleted { get; set; }
    public OnError? OnError { get; set; }
    public OnAuthentication? OnGatewayAuthentication { get; set; }
    public OnGatewayMessage? OnGatewayMessage { get; set; }
    public OnRegionUpdated? OnRegionUpdated { get; set; }
    public OnServerClipboard? OnServerClipboard { get; set; }
    public OnVerifyCertificate? OnVerifyCertificate { get; set; }
    public OnVerifyX509Certificate? OnVerifyX509Certificate { get; set; }

    public int Width
    {
        get => width;
        // Rounds down to an even number, so 1281 becomes 1280 and 1280 stays 1280.
        set => width = value - value % 2;
    }

    /// <summary>
    /// Assigned only after native creation and buffer allocation succeed in Connect, and set back
    /// to null by Cleanup or a failed connect; the members that call it directly expect a live
    /// session.
    /// </summary>
    private NativeRdp Rdp { get; set; } = null!;
    public OnNewCursor? OnNewCursor { get; set; }
    public OnFreeCursor? OnFreeCursor { get; set; }
    public OnSetCursor? OnSetCursor { get; set; }
    public OnDefaultCursor? OnDefaultCursor { get; set; }
    public OnUserNotification? OnUserNotification { get; set; }
    public OnPinRequest? OnPinRequest { get; set; }
    
    public void AddRedirectedDrive(string name, string path)
    {
        redirectedDrives.TryAdd(name, path);
    }

    /// <summary>
    /// Blocks until the native connect finishes and returns 0 on success, otherwise the native
    /// error code or PreConnectFailed. All configuration is read here, so SetSettings and
    /// AddRedirectedDrive must come first.
    /// </summary>
    public uint Connect()
    {
        // Cleared first so that an early failure doesn't report an error left over from an earlier
        // attempt.
        connectError = null;

        // With retina optimisation the desktop is requested in device pixels: a width of 1280 at
        // ScaleFactor 2.0 becomes 2560, and the Width setter then keeps it even.
        Height = settings.OptimizeForRetinaDisplays
            ? (int)(settings.Height * settings.ScaleFactor)
            : settings.Height;

        Width = settings.OptimizeForRetinaDisplays
            ? (int)(settings.Width * settings.ScaleFactor)
            : settings.Width;

        {
            // The inner block disposes the Log as soon as it is configured. Debug-level file
            // logging needs both the path and the name; otherwise only fatal messages go to a null
            // appender.
            using var log = new Log();
            if (!string.IsNullOrEmpty(settings.LogFilePath) && !string.IsNullOrEmpty(settings.LogFileName))
            {
                log.SetAppenderType(Log.AppenderType.File);
                log.Configure("outputfilename", settings.LogFileName);
                log.Configure("outputfilepath", settings.LogFilePath);
                log.Level = (uint)NativeRdp.WLOG_DEBUG;
            }
            else
            {
                log.SetAppenderType(Log.AppenderType.Null);
                log.Level = (uint)NativeRdp.WLOG_FATAL;
            }
        }

        // Works on a temporary instance so that Rdp is only assigned a session whose buffers
        // exist; every early return below disposes it.
        if (!NativeRdp.TryCreate(out var temp))
            return PreConnectFailed;

        if (settings.UseUnifiedMemory)
        {
            // Unified memory needs both buffers: the GPU surface receives frames, and the CPU
            // block, at 4 bytes per pixel (2560 x 1600 gives 16,384,000 bytes), receives copies of
            // updated regions.
            MemoryBuffer = UnmanagedMemoryBuffer.NewInstance(Width * Height * 4);
            GPUBuffer = UnifiedMemoryBuffer.Create(Width, Height, 4, ipcContainer);

            if (GPUBuffer == null)
            {
                temp.Dispose();
                return PreConnectFailed;
            }
        }
        else
        {
            MemoryBuffer = ipcContainer
                ? SharedMemoryBuffer.NewInstanceCreate(IPCContainderID!, Width * Height * 4)
                : UnmanagedMemoryBuffer.NewInstance(Width * Height * 4);
        }

        if (MemoryBuffer == null)
        {
            temp.Dispose();
            return PreConnectFailed;
        }

        // The native side may adjust the requested size, so the values it returns overwrite both
        // the session size and the stored settings.
        settings.Height = Height = (int)temp.SetDesktopHeight((uint)Height);
        settings.Width = Width = (int)temp.SetDesktopWidth((uint)Width);

        Rdp = temp;

        // Native drawing starts in this block; later blocks are handed over by the resize callback
        // and the update loop.
        Rdp.InitialBuffer = MemoryBuffer.Handle;

        // The candidates are evaluated lazily in order and the first non-empty one wins, so later
        // lambdas run only if earlier ones yield nothing; the literal path at the end guarantees a
        // result.
        Rdp.HomePath = new Func<string>[] 
            { 
                () => Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                () => Environment.GetEnvironmentVariable("HOME")!,
                () => Path.GetTempPath(),
                () => "/tmp",
            }.Select(f => f()).Where(s => !string.IsNullOrEmpty(s)).FirstOrDefault();

        NativeRdp.WLog_DBG(Tag, $"HomePath {Rdp.HomePath} ConfigPath {Rdp.ConfigPath}");

        Rdp.SetConsoleMode(settings.ConsoleMode, settings.RestrictedAdminMode);

        if (!string.IsNullOrEmpty(settings.LoadBalanceInfo))
        {
            using var lb = new NativeRdp.SettingsPointerString(settings.LoadBalanceInfo);

            Rdp.LoadBalanceInfo = (lb.Handle, lb.Length);
        }

        Rdp.RedirectClipboard = settings.RedirectClipboard;

        if (settings.RedirectClipboard)
        {
            // This local name hides the settings field only inside this block; the lines after it
            // read the field again.
            var settings = new CliprdrSettings()
            {
                EnableManagedClipboard = true,
                SupportRichText = true,
                SupportUnicodeText = true,
                SupportBitmap = true,
                RenderTimeout = TimeSpan.FromSeconds(30),
            };

            Rdp.ClipboardSettings = settings;
        }

        // Null fields become empty strings. With EnableMstscCredentialParsing the native side is
        // told ParsePcb instead of TakeAsIs.
        Rdp.SetConnectionInfo(
            settings.Host ?? string.Empty,
            settings.Username ?? string.Empty,
            settings.Password ?? string.Empty,
            settings.Domain ?? string.Empty,
            (uint)settings.ColorDepth,
            settings.Port,
            settings.CodecLevel,
            settings.EnableMstscCredentialParsing
                ? CredentialParsingBehaviour.ParsePcb
                : CredentialParsingBehaviour.TakeAsIs);

        Rdp.SetSecurityInfo(settings.UseTLS, settings.UseNLA, settings.UseRDP);

        // A custom SSPI module path is used only when SSPIModule equals 1; the smartcard block
        // further down can override both the module and the package.
        if (settings.SSPIModule == 1)
        {
            Rdp.SspiModule = settings.SSPIModulePath;
        }

        Rdp.SspiAuthPackage = (SspiSettings.AuthPackage)settings.SSPIAuthPackage;

        if (!string.IsNullOrEmpty(settings.KerberosKdcUrl))
            Rdp.KerberosKdcUrl = settings.KerberosKdcUrl;

        if (!string.IsNullOrEmpty(settings.UserSpecifiedServerName))
            Rdp.UserSpecifiedServerName = settings.UserSpecifiedServerName;

        if (!string.IsNullOrEmpty(settings.PreConnectionBlob))
            Rdp.HyperVInfo = settings.PreConnectionBlob;

        if (!string.IsNullOrEmpty(settings.ClientHostname))
            Rdp.ClientHostname = settings.ClientHostname;

        // With retina optimisation and screen auto-scaling, the desktop scale is the screen factor
        // as a percentage (2.0 gives 200); otherwise DesktopScaleFactor is passed as given.
        Rdp.SetScaleFactor(
            settings.OptimizeForRetinaDisplays && settings.AutoScaleWithScreen
                ? (uint)(settings.ScaleFactor * 100)
                : (uint)settings.DesktopScaleFactor,
            (uint)settings.DeviceScaleFactor);

        // Autodetect sets neither the performance flags nor a manual type. In the manual branch, a
        // connection type of 0 leaves the native value untouched, while the performance flags are
        // always applied.
        if (settings.NetworkAutoDetect)
        {
            Rdp.NetworkConnectionType = NativeRdp.CONNECTION_TYPE_AUTODETECT;
        }
        else
        {
            if (settings.NetworkConnectionType != 0)
                Rdp.NetworkConnectionType = settings.NetworkConnectionType;

            Rdp.PerformanceFlags = settings.PerformanceFlags;
        }

        Rdp.TcpAckTimeout = (uint)settings.TcpAcknowledgementTimeout;

        if (settings.ForceIPv4)
            Rdp.ForceIPvX = 4;

        // H.264 decoding turns on all three AVC/H.264 graphics modes together with the library
        // path.
        if (settings.EnableOpenH264Decoding)
        {
            Rdp.OpenH264LibraryPath = settings.OpenH264LibraryPath;
            Rdp.GfxAVC444 = true;
            Rdp.GfxAVC444v2 = true;
            Rdp.GfxH264 = true;
        }

        Rdp.BitmapCacheEnabled = settings.BitmapPersistence;

        if (settings.GlyphCacheEnabled)
        {
            Rdp.GlyphSupportLevel = NativeRdp.GLYPH_SUPPORT_FULL;
            Rdp.AllowUnanouncedOrdersFromServer = true;
        }

        Rdp.CompressionEnabled = settings.CompressionEnabled;

        if (settings.CompressionEnabled)
            Rdp.CompressionLevel = settings.CompressionLevel;

        Rdp.CoalesceMaxIntervalMs = (long)settings.CoalesceMaxIntervalMs;
        Rdp.CoalesceRegionUpdates = settings.CoalesceRegionUpdates;

        // Smart sizing takes precedence: dynamic resolution and display control are enabled only
        // when it is off.
        if (settings.SmartSizing)
        {
            Rdp.SmartSizing = true;
        }
        else if (settings.DynamicResolution)
        {
            Rdp.DynamicResolutionUpdate = true;
            Rdp.SupportDisplayControl = true;
        }

        Rdp.KeyboardLayout = settings.KeyboardLayout;

        Rdp.RedirectAllDrives = settings.RedirectAllDrives;
        Rdp.RedirectHomeDrive = settings.RedirectHomeDrive;
        Rdp.RedirectPrinters = settings.RedirectPrinters;
        Rdp.RedirectSmartCards = settings.RedirectSmartcards;
        Rdp.RedirectWebAuthN = settings.RedirectWebAuthn;

        Rdp.AlternateShell = settings.AlternateShell;
        Rdp.ShellWorkingDirectory = settings.ShellWorkingDirectory;

        // Each drive from AddRedirectedDrive is added on top of the all-drives and home-drive
        // flags.
        foreach (var drive in redirectedDrives)
            Rdp.RedirectDrive(drive.Key, drive.Value);

        Rdp.SetRedirectAudio(settings.RedirectAudio, settings.RedirectCapture);

        // Only these handlers are subscribed before connecting. The clipboard handlers wait until
        // the connection succeeds, because which ones are needed depends on the clipboard
        // settings.
        Rdp.OnAuthenticate += OnAuthenticateCallback;
        Rdp.OnGatewayAuthenticate += OnGatewayAuthenticateCallback;

        Rdp.OnRegionUpdated += OnRegionUpdatedCallback;
        Rdp.OnDesktopSizeChanged += OnDesktopSizeChangedCallback;

        Rdp.OnChannelReceivedData += OnChannelReceivedDataCallback;

        Rdp.OnVerifyCertificate += OnVerifyCertificateCallback;
        Rdp.OnVerifyX509CertificateEx += OnVerifyX509CertificateCallback;
        Rdp.OnError += OnErrorCallback;

        Rdp.OnNewCursor += OnNewCursorCallback;
        Rdp.OnFreeCursor += OnFreeCursorCallback;
        Rdp.OnSetCursor += OnSetCursorCallback;
        Rdp.OnDefaultCursor += OnDefaultCursorCallback;

        Rdp.OnGatewayMessage += OnGatewayMessageCallback;
        Rdp.OnUserNotification += OnUserNotificationCallback;
        Rdp.OnPinRequest += OnPinRequestCallback;

        // Gateway credentials are applied only when a gateway host is set; the access token is set
        // on its own.
        if (!string.IsNullOrEmpty(settings.GatewayHostname))
        {
            Rdp.SetGatewaySettings(
                settings.GatewayHostname ?? string.Empty,
                settings.GatewayPort,
                settings.GatewayUsername ?? string.Empty,
                settings.GatewayPassword ?? string.Empty,
                settings.GatewayDomain ?? string.Empty,
                settings.GatewayBypassLocal,
                settings.GatewayHttpTransport,
                settings.GatewayRPCTransport,
                settings.EnableMstscCredentialParsing
                    ? CredentialParsingBehaviour.ParsePcb
                    : CredentialParsingBehaviour.TakeAsIs);
        }

        if (!string.IsNullOrEmpty(settings.GatewayAccessToken))
            Rdp.GatewayAccessToken = settings.GatewayAccessToken;

        // A jump host gets three named virtual channels; data arriving on a channel reaches
        // OnJumpMessageReceived through the channel callback.
        if (settings.IsJumpHost)
        {
            Rdp.CreateVirtualChannels("RDMJump,RDMCmd,RDMLog");
        }

        if (!string.IsNullOrEmpty(settings.NowAgentDvcPipeName))
        {
            Rdp.NowProtoSettings = new NowProtoSettings(true, settings.NowAgentDvcPipeName);
        }

        // Runs after the earlier SSPI setup, so smartcard logon replaces the module, forces the
        // Pku2u package and enables NLA.
        if (settings.SmartcardLogonEnabled)
        {
            Rdp.SspiModule = settings.SSPIModulePath;
            Rdp.SspiAuthPackage = SspiSettings.AuthPackage.Pku2u;
            Rdp.SspiPkcs11ModulePath = settings.PKCS11ModulePath;
            Rdp.SspiSCardType = "system";
            Rdp.WinSCardUseSystemSmartCard = true;
            Rdp.WinSCardSmartCardContainerName = settings.SmartcardContainerName;
            Rdp.WinSCardCertificateFileData = settings.SmartcardCertificateData;
            Rdp.SmartcardLogon = true;
            Rdp.NlaSecurity = true;
            Rdp.WinSCardModule = settings.SSPIModulePath;
            Rdp.Pkcs11Module = settings.PKCS11ModulePath;
        }

        // Marks the blocking connect so that Dispose from another thread won't free the native
        // session underneath it.
        connectActive = true;

        var connected = Rdp.Connect();
        // Read whether or not the connect succeeded, so GetConnectionError always reflects this
        // attempt.
        connectError = Rdp.GetConnectionError();

        if (connected)
        {
            // Close was called during the connect: tear everything down and report the native
            // error code, or 0 if none was recorded.
            if (closed)
            {
                Cleanup();
                connectActive = false;
                return connectError?.Code ?? 0u;
            }

            // Managed clipboard uses the copy-approval and failure events; otherwise server
            // clipboard text is forwarded through OnServerClipboard.
            if (Rdp.ClipboardSettings.EnableManagedClipboard)
            {
                Rdp.OnClipboardOperationFailed += OnClipboardOperationFailed;
                Rdp.OnBeforeClientCopy += OnBeforeClientCopy;
                Rdp.OnBeforeServerCopy += OnBeforeServerCopy;
            }
            else
            {
                Rdp.OnClipboardChanged += OnClipboardChanged;
            }

            connectActive = false;
            return 0;
        }
        else
        {
            // A failure without an error code is still reported, as PreConnectFailed.
            var code = connectError?.Code ?? PreConnectFailed;

            // Drop the managed callback registrations before the native session
            // is disposed.
            Rdp.OnAuthenticate -= OnAuthenticateCallback;
            Rdp.OnGatewayAuthenticate -= OnGatewayAuthenticateCallback;
            Rdp.OnRegionUpdated -= OnRegionUpdatedCallback;
            Rdp.OnDesktopSizeChanged -= OnDesktopSizeChangedCallback;
            Rdp.OnChannelReceivedData -= OnChannelReceivedDataCallback;
            Rdp.OnVerifyCertificate -= OnVerifyCertificateCallback;
            Rdp.OnVerifyX509CertificateEx -= OnVerifyX509CertificateCallback;
            Rdp.OnError -= OnErrorCallback;
            Rdp.OnNewCursor -= OnNewCursorCallback;
            Rdp.OnFreeCursor -= OnFreeCursorCallback;
            Rdp.OnSetCursor -= OnSetCursorCallback;
            Rdp.OnDefaultCursor -= OnDefaultCursorCallback;

            // Rdp is cleared here directly rather than through Cleanup, so cleanedUp stays 0 and a
            // later Cleanup still runs but skips the native part.
            Rdp.Dispose();
            Rdp = null!;
        
            // Buffers are released here only if Close was called; otherwise they are held until
            // the next Connect replaces them or Cleanup runs.
            if (closed)
            {
                MemoryBuffer = null;
                GPUBuffer = null;
            }

            connectActive = false;
            return code;
        }
    }


    /// <summary>
    /// Can be called from another thread while Connect blocks. AbortConnect interrupts the connect,
    /// and clearing running ends the update loop after its current wait.
    /// </summary>
    public void Close()
    {
        closed = true;
        running = false;
        Rdp?.AbortConnect();
    }

    /// <summary>
    /// Stops the update loop after its current iteration and drops the region-update handler;
    /// native teardown happens at the end of UpdateProcess.
    /// </summary>
    public void Disconnect()
    {
        OnRegionUpdated = null;
        running = false;
    }

    public RdpError? GetConnectionError()
    {
        return connectError;
    }

    public string GetErrorInfoString(int code)
    {
        return NativeRdp.GetLastErrorString((uint)code);
    }

    /// <summary>
    /// With unified memory the GPU surface is returned as the frame source; otherwise the CPU or
    /// shared block is returned. Both can be null before Connect.
    /// </summary>
    public IMemoryBuffer GetBuffer()
    {
        if (!settings.UseUnifiedMemory)
            return MemoryBuffer!;

        var buffer = (IMemoryBuffer)GPUBuffer!;

        return buffer;
    }

    public void SendClipboard(string text)
    {
        Rdp.SendClipboard(text);
    }

    public bool SendFocusInEvent(short toggleStates)
    {
        return Rdp.SendFocusInEvent(toggleStates);
    }

    public void SendKeyboardInput(int keyFlags, uint scancode)
    {
        Rdp.SendScanCode(keyFlags, scancode);
    }

    public bool SendMonitorLayout(uint width, uint height, uint desktopScaleFactor, uint deviceScaleFactor)
    {
        if (Rdp == null)
            return false;
        return Rdp.SendMonitorLayout(width, height, desktopScaleFactor, deviceScaleFactor);
    }

    public void SendMouseInput(int flags, int x, int y)
    {
        Rdp.SendCursorEvent(x, y, flags);
    }

    public void SendOnVirtualChannel(string channelName, string data)
    {
        // The byte count is for UTF-16 code units, so "abc" gives 6.
        var bytes = Encoding.Unicode.GetByteCount(data); // UCS-2
        Rdp.VirtualChannelWrite(channelName, data, bytes);
    }

    public bool SendSynchronizeEvent(uint flags)
    {
        return Rdp.SendSynchronizeEvent(flags);
    }

    /// <summary>
    /// The value is cut to 16 bits (0x1F600 becomes 0xF600) and sent twice, first with true and
    /// then with false.
    /// </summary>
    public void SendUnicodeKeyboardInput(int unicode)
    {
        Rdp.SendUnicode((ushort)unicode, true);
        Rdp.SendUnicode((ushort)unicode, false);
    }

    public void SetSettings(RDPSettings settings)
    {
        this.settings = settings;
    }

    /// <summary>
    /// running is set before the thread starts so the loop condition holds on entry; no reference
    /// to the thread is kept, and it ends when the loop stops.
    /// </summary>
    public void StartUpdateProcess()
    {
        running = true;
        var thread = new Thread(UpdateProcess) { Priority = ThreadPriority.Highest };
        thread.Start();
    }

    private int GetLastError() => (int)Rdp.GetLastError();

    // No thread management needed, always in main thread
    private bool OnAuthenticateCallback(ref string username, ref string password, ref string domain,
        ref CredentialParsingBehaviour parsingBehaviour, NativeRdp.AuthReason reason)
    {
        // The parsing mode is switched to ParsePcb whatever was passed in.
        parsingBehaviour = CredentialParsingBehaviour.ParsePcb;

        // If both stored values exist and this is the first password or a smartcard PIN prompt, it
        // answers true without asking and relies on the credentials already passed to
        // SetConnectionInfo. Other reasons go to OnAuthentication, and with no handler the answer
        // is false.
        if (!string.IsNullOrEmpty(settings.Username) &&
            !string.IsNullOrEmpty(settings.Password) &&
            (reason == NativeRdp.AuthReason.FirstPassword || reason == NativeRdp.AuthReason.SmartCardPin))
        {
            return true;
        }

        return OnAuthentication?.Invoke(ref username, ref password, ref domain) ?? false;
    }

    /// <summary>
    /// size is in bytes and the data is UTF-16, so 10 bytes give 5 characters. The handler always
    /// runs on the main thread; the call is marshalled there when a native thread calls in.
    /// </summary>
    private void OnChannelReceivedDataCallback(string channelName, IntPtr buffer, uint size)
    {
        // UCS-2 encoded data
        var data = Marshal.PtrToStringUni(buffer, (int)size / 2);

        if (!NSThread.IsMain)
        {
            InvokeOnMainThread(() => { OnJumpMessageReceived!(channelName, data); });
        }
        else
        {
            OnJumpMessageReceived!(channelName, data);
        }
    }

    private void OnDefaultCursorCallback()
    {
        OnDefaultCursor?.Invoke();
    }

    private IntPtr OnDesktopSizeChangedCallback(int width, int height)
    {
        // The Width setter rounds odd widths down, so the buffers can be one pixel narrower than
        // the width passed to OnDesktopSizeChanged.
        Width = width;
        Height = height;

        // OnDesktopSizeChanged is not called from the main thread
        lock (desktopSizeLock)
        {
            // Buffers are replaced under the lock so that the update loop can't pass the old
            // handle to native code in the middle of the swap.
            if (settings.UseUnifiedMemory)
            {
                MemoryBuffer = UnmanagedMemoryBuffer.NewInstance(Width * Height * 4);
                GPUBuffer = UnifiedMemoryBuffer.Create(Width, Height, 4, ipcContainer);
            }
            else
            {
                // Disposes and clears the field directly, so the property setter below finds
                // nothing to dispose a second time.
                memoryBuffer?.Dispose();
                memoryBuffer = null;
                MemoryBuffer = ipcContainer
                    ? SharedMemoryBuffer.NewInstanceCreate(IPCContainderID!, Width * Height * 4)
                    : UnmanagedMemoryBuffer.NewInstance(Width * Height * 4);
            }

            // A new GPU surface comes with its own id, which is announced before the size change.
            if (GPUBuffer != null)
            {
                OnSurfaceCreated?.Invoke(GPUBuffer.SurfaceId);
            }

            OnDesktopSizeChanged?.Invoke(width, height);

            // Pass the new buffer handle back to the native side.
            return MemoryBuffer!.Handle;
        }
    }

    private void OnErrorCallback(int code)
    {
        OnError?.Invoke(code);
    }

    /// <summary>
    /// Returns the handler's value, or zero when no handler is set.
    /// </summary>
    private IntPtr OnFreeCursorCallback(IntPtr id)
    {
        return (IntPtr)(OnFreeCursor?.Invoke(id) ?? 0);
    }

    /// <summary>
    /// Same rules as OnAuthenticateCallback, using the gateway username and password and
    /// OnGatewayAuthentication.
    /// </summary>
    private bool OnGatewayAuthenticateCallback(ref string username, ref string password, ref string domain,
        ref CredentialParsingBehaviour parsingBehaviour, NativeRdp.AuthReason reason)
    {
        parsingBehaviour = CredentialParsingBehaviour.ParsePcb;

        if (!string.IsNullOrEmpty(settings.GatewayUsername) &&
            !string.IsNullOrEmpty(settings.GatewayPassword) &&
            (reason == NativeRdp.AuthReason.FirstPassword || reason == NativeRdp.AuthReason.SmartCardPin))
        {
            return true;
        }

        return OnGatewayAuthentication?.Invoke(ref username, ref password, ref domain) ?? false;
    }

    private bool OnGatewayMessageCallback(
        uint type,
        bool displayMandatory,
        bool consentMandatory,
        string message
    )
    {
        // Without a handler, gateway messages are accepted.
        return OnGatewayMessage?.Invoke(type, displayMandatory, consentMandatory, message) ?? true;
    }

    private void OnUserNotificationCallback(
        ulong correlationId,
        bool cancel,
        string message,
        uint timeoutMs,
        NativeRdp.UserNotificationMessage notificationMessage
    )
    {
        OnUserNotification?.Invoke(correlationId, cancel, message, timeoutMs, notificationMessage);
    }

    private bool OnPinRequestCallback(ref string pin)
    {
        return OnPinRequest?.Invoke(ref pin) ?? false;
    }

    private void OnNewCursorCallback(IntPtr id, IntPtr data, uint x, uint y, uint w, uint h, uint hotX, uint hotY)
    {
        if (OnNewCursor != null)
        {
            OnNewCursor(id, data, x, y, w, h, hotX, hotY);
        }
    }

    private void OnRegionUpdatedCallback(int x, int y, int width, int height)
    {
        // With a GPU surface, the updated rectangle is copied into the CPU block before handlers
        // are told; the full desktop Width and Height and 4 bytes per pixel locate it.
        GPUBuffer?.CopyRegionTo(MemoryBuffer!.Handle, x, y, width, height, Width, Height, 4);

        OnRegionUpdated?.Invoke(x, y, width, height);
    }

    private void OnSetCursorCallback(IntPtr id)
    {
        if (OnSetCursor != null)
        {
            OnSetCursor(id);
        }
    }

    private bool OnVerifyCertificateCallback(string host, short port, string commonName, string subject, string issuer, string fingerprint,
        uint flags)
    {
        // Without a handler the certificate is rejected; host, port, common name and flags are not
        // passed on.
        if (OnVerifyCertificate == null) return false;

        return OnVerifyCertificate(subject, issuer, fingerprint);
    }

    private bool OnVerifyX509CertificateCallback(string certificate, string hostname, short port, uint flags)
    {
        if (OnVerifyX509Certificate == null) return false;

        // Only a handler result of exactly 1 accepts the certificate.
        return OnVerifyX509Certificate(certificate, hostname, port, flags) == 1;
    }

    private void OnClipboardChanged(string text)
    {
        OnServerClipboard?.Invoke(text);
    }

    /// <summary>
    /// Server-to-client copies are always allowed, as are client copies below.
    /// </summary>
    private bool OnBeforeServerCopy()
    {
        return true;
    }

    private bool OnBeforeClientCopy() => true;

    private void OnClipboardOperationFailed(object? sender, ClipboardFailureEventArgs e)
    {
        NativeRdp.WLog_ERR(Tag, $"Clipboard operation {e.Operation} failed ({e.Reason})");
    }

    protected override void Dispose(bool disposing)
    {
        // Don't free the underlying native state while UpdateProcess or Connect
        // is still using it.
        if (!updateProcessActive && !connectActive)
            Cleanup();

        base.Dispose(disposing);
    }

    // Idempotent: releases the native session, buffers and event registrations.
    private void Cleanup()
    {
        // Exchange returns the old value, so only the first caller sees 0 and goes on.
        if (Interlocked.Exchange(ref cleanedUp, 1) != 0)
            return;

        // Dispose the buffers before the native session.
        MemoryBuffer = null;
        GPUBuffer = null;

        if (Rdp != null)
        {
            // Removes every handler Connect may have added, including both clipboard variants.
            Rdp.OnAuthenticate -= OnAuthenticateCallback;
            Rdp.OnGatewayAuthenticate -= OnGatewayAuthenticateCallback;

            Rdp.OnRegionUpdated -= OnRegionUpdatedCallback;
            Rdp.OnDesktopSizeChanged -= OnDesktopSizeChangedCallback;
            Rdp.OnChannelReceivedData -= OnChannelReceivedDataCallback;

            Rdp.OnVerifyCertificate -= OnVerifyCertificateCallback;
            Rdp.OnVerifyX509CertificateEx -= OnVerifyX509CertificateCallback;
            Rdp.OnError -= OnErrorCallback;

            Rdp.OnNewCursor -= OnNewCursorCallback;
            Rdp.OnFreeCursor -= OnFreeCursorCallback;
            Rdp.OnSetCursor -= OnSetCursorCallback;
            Rdp.OnDefaultCursor -= OnDefaultCursorCallback;

            Rdp.OnClipboardOperationFailed -= OnClipboardOperationFailed;
            Rdp.OnBeforeClientCopy -= OnBeforeClientCopy;
            Rdp.OnBeforeServerCopy -= OnBeforeServerCopy;
            Rdp.OnClipboardChanged -= OnClipboardChanged;

            Rdp.OnGatewayMessage -= OnGatewayMessageCallback;
            Rdp.OnUserNotification -= OnUserNotificationCallback;
            Rdp.OnPinRequest -= OnPinRequestCallback;
            Rdp.Dispose();
            Rdp = null!;
        }
    }

    /// <summary>
    /// Runs on the thread created by StartUpdateProcess.
    /// </summary>
    private void UpdateProcess()
    {
        updateProcessActive = true;
        try
        {
            while (running)
            {
                // Waits for native events; running is rechecked only after this returns.
                Rdp.WaitForSingleObject();

                bool result;

                // Prevent getting new surface buffer while we are reading the framebuffer
                lock (desktopSizeLock)
                {
                    var hWnd = MemoryBuffer!.Handle;
                    result = Rdp.CheckEventHandles(hWnd);
                }

                // A failed event check means the connection dropped: OnConnectionLost is raised if
                // set, and the loop ends either way.
                if (!result)
                {
                    if (OnConnectionLost == null) break;
                    OnConnectionLost();
                    break;
                }
            }

            // Still running means the loop ended by failure rather than by Close or Disconnect, so
            // the same state change is applied here.
            if (running)
            {
                Disconnect();
            }

            // Tear the native session down before reporting completion, so the
            // disconnect callback never fires while the native peer is still alive.
            try
            {
                // Exceptions from the native disconnect are swallowed so that completion and
                // Cleanup still happen.
                Rdp.Disconnect();
            }
            catch
            {
            }

            OnDisconnectionCompleted?.Invoke();

            Cleanup();
        }
        finally
        {
            // Cleared even if something throws, so that Dispose can run Cleanup itself again.
            updateProcessActive = false;
        }
    }
}
