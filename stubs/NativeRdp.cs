// Stand-in for the native RDP engine (Daldevel.Rdp.Native.NativeRdp: the maker's binding to its FreeRDP build)
// and the plain types of its signatures. No protocol: it stores the settings, "connects" by raising the
// certificate, PIN and authentication callbacks and showing a white 2×2 pointer, paints each frame into the buffer it is handed (every byte the
// frame number, 1 to 255 over again) and raises a region update, records input, echoes clipboard text and
// virtual-channel data, resizes the desktop on a monitor layout, and stops on disconnect.
// Log lines follow the WLOG_* variables. Only the members that the project's files call.
using System.Runtime.InteropServices;

namespace Daldevel.Rdp
{
	public enum CredentialParsingBehaviour
	{
		TakeAsIs,
		ParsePcb,
	}

	public class SspiSettings
	{
		public enum AuthPackage
		{
			Negotiate,
			Kerberos,
			Ntlm,
			Pku2u,
		}
	}

	public record NowProtoSettings(bool Enabled, string PipeName);

	public class CliprdrSettings
	{
		public bool EnableManagedClipboard { get; set; }
		public bool SupportRichText { get; set; }
		public bool SupportUnicodeText { get; set; }
		public bool SupportBitmap { get; set; }
		public TimeSpan RenderTimeout { get; set; }
	}

	public class ClipboardFailureEventArgs(string operation, string reason) : EventArgs
	{
		public string Operation { get; } = operation;
		public string Reason { get; } = reason;
	}

	public class RdpError(uint code)
	{
		public uint Code { get; } = code;

		/// <summary>The error as text, to send to another process: its code.</summary>
		public string Serialize() => Code.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}

namespace Daldevel.Rdp.Native
{
	public class NativeRdp : IDisposable
	{
		public const int WLOG_DEBUG = 1;
		public const int WLOG_FATAL = 5;
		public const uint CONNECTION_TYPE_AUTODETECT = 7;
		public const uint GLYPH_SUPPORT_FULL = 2;

		// FreeRDP's connect error codes: the connect class(2) in the high word.
		public const uint FREERDP_ERROR_CONNECT_FAILED = 0x20006;
		public const uint FREERDP_ERROR_TLS_CONNECT_FAILED = 0x20008;
		public const uint FREERDP_ERROR_AUTHENTICATION_FAILED = 0x20009;
		public const uint FREERDP_ERROR_CONNECT_CANCELLED = 0x2000B;

		static readonly Dictionary<uint, string> errorNames = new()
		{
			[FREERDP_ERROR_CONNECT_FAILED] = "ERRCONNECT_CONNECT_FAILED",
			[FREERDP_ERROR_TLS_CONNECT_FAILED] = "ERRCONNECT_TLS_CONNECT_FAILED",
			[FREERDP_ERROR_AUTHENTICATION_FAILED] = "ERRCONNECT_AUTHENTICATION_FAILED",
			[FREERDP_ERROR_CONNECT_CANCELLED] = "ERRCONNECT_CONNECT_CANCELLED",
		};

		public enum AuthReason
		{
			FirstPassword,
			SmartCardPin,
		}

		public enum UserNotificationMessage
		{
		}

		public enum Settings
		{
			FreeRDP_Pkcs11Module,
		}

		public class SmartCardCertInfo
		{
			public byte[] Sha1Hash { get; set; } = [];
			public string Upn { get; set; } = string.Empty;
			public string UserHint { get; set; } = string.Empty;
			public string DomainHint { get; set; } = string.Empty;
		}

		/// <summary>A UTF-8 copy of a string in unmanaged memory.</summary>
		public sealed class SettingsPointerString : IDisposable
		{
			public SettingsPointerString(string value)
			{
				Handle = Marshal.StringToCoTaskMemUTF8(value);
				Length = (uint)System.Text.Encoding.UTF8.GetByteCount(value);
			}

			public IntPtr Handle { get; private set; }
			public uint Length { get; }

			public void Dispose()
			{
				Marshal.FreeCoTaskMem(Handle);
				Handle = IntPtr.Zero;
			}
		}

		public delegate bool AuthenticateHandler(ref string username, ref string password, ref string domain,
			ref CredentialParsingBehaviour parsingBehaviour, AuthReason reason);
		public delegate bool PinRequestHandler(ref string pin);

		/// <summary>Whether the engine's library loaded: without it no session can be created.</summary>
		public static bool LibraryLoaded { get; set; } = true;

		/// <summary>The smartcards in the reader.</summary>
		public static SmartCardCertInfo[] SmartCards { get; set; } = [];

		public static bool TryCreate(out NativeRdp rdp)
		{
			rdp = LibraryLoaded ? new NativeRdp() : null;
			return rdp != null;
		}

		public static string GetLastErrorString(uint code) =>
			errorNames.TryGetValue(code, out var name) ? name : $"0x{code:X8}";

		public static void WLog_DBG(string tag, string message) => Print(WLOG_DEBUG, tag, message);

		public static void WLog_ERR(string tag, string message) => Print(4, tag, message);

		static readonly string[] levelNames = { "TRACE", "DEBUG", "INFO", "WARN", "ERROR", "FATAL", "OFF" };

		static void Print(int level, string tag, string message)
		{
			if (level < Array.IndexOf(levelNames, Environment.GetEnvironmentVariable("WLOG_LEVEL") ?? "INFO"))
				return;
			var line = $"[{levelNames[level]}] [{tag}] {message}{Environment.NewLine}";
			switch (Environment.GetEnvironmentVariable("WLOG_APPENDER")) {
			case "NULL":
				break;
			case "FILE":
				File.AppendAllText(Path.Combine(Environment.GetEnvironmentVariable("WLOG_FILEAPPENDER_OUTPUT_FILE_PATH") ?? ".",
					Environment.GetEnvironmentVariable("WLOG_FILEAPPENDER_OUTPUT_FILE_NAME") ?? "freerdp.log"), line);
				break;
			default:
				Console.Error.Write(line);
				break;
			}
		}

		// Smartcard listing: a settings instance that holds the PKCS#11 module.
		public static IntPtr CreateInstance() => GCHandle.ToIntPtr(GCHandle.Alloc(new Dictionary<Settings, string>()));

		public static void SetValueForName(IntPtr settings, Settings name, string value) =>
			((Dictionary<Settings, string>)GCHandle.FromIntPtr(settings).Target)[name] = value;

		/// <summary>
		/// The gateway flag is ignored and no PKCS#11 module is loaded. Once any module is set, the
		/// static SmartCards list comes back as it stands, whereas FreeRDP's smartcard enumeration
		/// loads the module and reads its certificates, using the flag to take the gateway's user
		/// and domain as hints.
		/// </summary>
		public static SmartCardCertInfo[] GetSmartCardCerts(IntPtr settings, bool gateway) =>
			((Dictionary<Settings, string>)GCHandle.FromIntPtr(settings).Target).ContainsKey(Settings.FreeRDP_Pkcs11Module) ? SmartCards : [];

		public static void FreeInstance(IntPtr settings) => GCHandle.FromIntPtr(settings).Free();

		readonly AutoResetEvent signal = new(false);
		readonly object sync = new();
		volatile bool connected;
		bool aborted;
		RdpError error;
		uint width, height;
		(uint Width, uint Height)? pendingSize;
		byte frame;
		IntPtr cursor;
		readonly HashSet<string> channels = new();

		// Connection
		public string Host { get; private set; }
		public int Port { get; private set; }
		public string Username { get; private set; }
		public string Password { get; private set; }
		public string Domain { get; private set; }
		public uint ColorDepth { get; private set; }
		public int CodecLevel { get; private set; }
		public CredentialParsingBehaviour ParsingBehaviour { get; private set; }
		public (bool Tls, bool Nla, bool Rdp) Security { get; private set; }
		public (bool Console, bool RestrictedAdmin) ConsoleMode { get; private set; }
		public (uint Desktop, uint Device) ScaleFactor { get; private set; }
		public (bool Playback, bool Capture) RedirectAudio { get; private set; }
		public (string Host, int Port, string Username, string Password, string Domain, bool BypassLocal, bool HttpTransport,
			bool RpcTransport, CredentialParsingBehaviour ParsingBehaviour) Gateway { get; private set; }
		public Dictionary<string, string> RedirectedDrives { get; } = new();
		public string LoadBalanceInfoText { get; private set; }
		/// <summary>
		/// The bytes are read as UTF-8 text and only that text is kept, whereas FreeRDP keeps
		/// LoadBalanceInfo as a raw byte blob.
		/// </summary>
		public (IntPtr, uint) LoadBalanceInfo
		{
			set => LoadBalanceInfoText = Marshal.PtrToStringUTF8(value.Item1, (int)value.Item2);
		}

		public IntPtr InitialBuffer { get; set; }
		public string HomePath { get; set; }
		public string ConfigPath => HomePath == null ? null : Path.Combine(HomePath, ".config", "freerdp");
		public bool RedirectClipboard { get; set; }
		public CliprdrSettings ClipboardSettings { get; set; } = new();
		public string SspiModule { get; set; }
		public SspiSettings.AuthPackage SspiAuthPackage { get; set; }
		public string KerberosKdcUrl { get; set; }
		public string UserSpecifiedServerName { get; set; }
		public string HyperVInfo { get; set; }
		public string ClientHostname { get; set; }
		public uint NetworkConnectionType { get; set; }
		public uint PerformanceFlags { get; set; }
		public uint TcpAckTimeout { get; set; }
		public int ForceIPvX { get; set; }
		public string OpenH264LibraryPath { get; set; }
		public bool GfxAVC444 { get; set; }
		public bool GfxAVC444v2 { get; set; }
		public bool GfxH264 { get; set; }
		public bool BitmapCacheEnabled { get; set; }
		public uint GlyphSupportLevel { get; set; }
		public bool AllowUnanouncedOrdersFromServer { get; set; }
		public bool CompressionEnabled { get; set; }
		public uint CompressionLevel { get; set; }
		public long CoalesceMaxIntervalMs { get; set; }
		public bool CoalesceRegionUpdates { get; set; }
		public bool SmartSizing { get; set; }
		public bool DynamicResolutionUpdate { get; set; }
		public bool SupportDisplayControl { get; set; }
		public uint KeyboardLayout { get; set; }
		public bool RedirectAllDrives { get; set; }
		public bool RedirectHomeDrive { get; set; }
		public bool RedirectPrinters { get; set; }
		public bool RedirectSmartCards { get; set; }
		public bool RedirectWebAuthN { get; set; }
		public string AlternateShell { get; set; }
		public string ShellWorkingDirectory { get; set; }
		public string GatewayAccessToken { get; set; }
		public NowProtoSettings NowProtoSettings { get; set; }
		public string SspiPkcs11ModulePath { get; set; }
		public string SspiSCardType { get; set; }
		public bool WinSCardUseSystemSmartCard { get; set; }
		public string WinSCardSmartCardContainerName { get; set; }
		public string WinSCardCertificateFileData { get; set; }
		public bool SmartcardLogon { get; set; }
		public bool NlaSecurity { get; set; }
		public string WinSCardModule { get; set; }
		public string Pkcs11Module { get; set; }

		/// <summary>The input sent to the server, one line each("scancode 1 30", "mouse 4096 10 20", ...).</summary>
		public List<string> Input { get; } = new();

		public event AuthenticateHandler OnAuthenticate;
		public event AuthenticateHandler OnGatewayAuthenticate;
		public event Action<int, int, int, int> OnRegionUpdated;
		public event Func<int, int, IntPtr> OnDesktopSizeChanged;
		public event Action<string, IntPtr, uint> OnChannelReceivedData;
		public event Func<string, short, string, string, string, string, uint, bool> OnVerifyCertificate;
		public event Func<string, string, short, uint, bool> OnVerifyX509CertificateEx;
		public event Action<int> OnError;
		public event Action<IntPtr, IntPtr, uint, uint, uint, uint, uint, uint> OnNewCursor;
		public event Func<IntPtr, IntPtr> OnFreeCursor;
		public event Action<IntPtr> OnSetCursor;
		public event Action OnDefaultCursor;
		public event Func<uint, bool, bool, string, bool> OnGatewayMessage;
		public event Action<ulong, bool, string, uint, UserNotificationMessage> OnUserNotification;
		public event PinRequestHandler OnPinRequest;
		public event EventHandler<ClipboardFailureEventArgs> OnClipboardOperationFailed;
		public event Func<bool> OnBeforeClientCopy;
		public event Func<bool> OnBeforeServerCopy;
		public event Action<string> OnClipboardChanged;

		public uint SetDesktopWidth(uint value) => width = value;

		public uint SetDesktopHeight(uint value) => height = value;

		public void SetConsoleMode(bool console, bool restrictedAdmin) => ConsoleMode = (console, restrictedAdmin);

		public void SetConnectionInfo(string host, string username, string password, string domain, uint colorDepth, int port,
			int codecLevel, CredentialParsingBehaviour parsingBehaviour)
		{
			(Host, Username, Password, Domain, ColorDepth, Port, CodecLevel, ParsingBehaviour) =
				(host, username, password, domain, colorDepth, port, codecLevel, parsingBehaviour);
		}

		public void SetSecurityInfo(bool tls, bool nla, bool rdp) => Security = (tls, nla, rdp);

		public void SetScaleFactor(uint desktop, uint device) => ScaleFactor = (desktop, device);

		public void SetRedirectAudio(bool playback, bool capture) => RedirectAudio = (playback, capture);

		public void RedirectDrive(string name, string path) => RedirectedDrives[name] = path;

		public void SetGatewaySettings(string host, int port, string username, string password, string domain, bool bypassLocal,
			bool httpTransport, bool rpcTransport, CredentialParsingBehaviour parsingBehaviour)
		{
			Gateway = (host, port, username, password, domain, bypassLocal, httpTransport, rpcTransport, parsingBehaviour);
		}

		public void CreateVirtualChannels(string names) => channels.UnionWith(names.Split(','));

		/// <summary>
		/// Gateway authentication (with a gateway), the server certificate, then the user's authentication:
		/// a callback that answers false stops the connection with its error code.
		/// </summary>
		public bool Connect()
		{
			// The certificate callbacks get an empty fingerprint, empty PEM data for the X.509
			// variant, and a subject and issuer built from the host. FreeRDP passes the values of
			// the certificate that the server presented.
			error = aborted ? new RdpError(FREERDP_ERROR_CONNECT_CANCELLED)
				: string.IsNullOrEmpty(Host) ? new RdpError(FREERDP_ERROR_CONNECT_FAILED)
				: !Authenticate(OnGatewayAuthenticate, Gateway.Host != null, Gateway.Username, Gateway.Password, Gateway.Domain)
					? new RdpError(FREERDP_ERROR_AUTHENTICATION_FAILED)
				: !(OnVerifyX509CertificateEx != null ? OnVerifyX509CertificateEx(string.Empty, Host, (short)Port, 0)
					: OnVerifyCertificate?.Invoke(Host, (short)Port, Host, $"CN={Host}", $"CN={Host}", string.Empty, 0) ?? true)
					? new RdpError(FREERDP_ERROR_TLS_CONNECT_FAILED)
				: SmartcardLogon && !RequestPin() ? new RdpError(FREERDP_ERROR_AUTHENTICATION_FAILED)
				: !Authenticate(OnAuthenticate, true, Username, Password, Domain) ? new RdpError(FREERDP_ERROR_AUTHENTICATION_FAILED)
				: null;
			connected = error == null;
			if (connected) {
				cursor = Marshal.AllocHGlobal(16);
				Marshal.Copy(Enumerable.Repeat((byte)0xFF, 16).ToArray(), 0, cursor, 16);
				OnNewCursor?.Invoke(cursor, cursor, 0, 0, 2, 2, 0, 0);
				OnSetCursor?.Invoke(cursor);
			}
			return connected;
		}

		bool RequestPin()
		{
			// Whatever PIN the handler writes back is dropped; FreeRDP uses the answered PIN for
			// the smartcard logon.
			var pin = string.Empty;
			return OnPinRequest?.Invoke(ref pin) ?? false;
		}

		bool Authenticate(AuthenticateHandler handler, bool needed, string username, string password, string domain)
		{
			// Credentials that the handler writes back through its ref parameters are dropped, so
			// the set username, password and domain stay unchanged. FreeRDP takes the handler's
			// answers into its settings.
			var parsing = ParsingBehaviour;
			return !needed || handler == null
				|| handler(ref username, ref password, ref domain, ref parsing, SmartcardLogon ? AuthReason.SmartCardPin : AuthReason.FirstPassword);
		}

		public RdpError GetConnectionError() => error;

		public uint GetLastError() => error?.Code ?? 0;

		public void AbortConnect()
		{
			aborted = true;
			Disconnect();
		}

		public void WaitForSingleObject() => signal.WaitOne(10);

		/// <summary>Handles a pending resize, then paints the next frame into the buffer; false once disconnected.</summary>
		public unsafe bool CheckEventHandles(IntPtr buffer)
		{
			if (!connected)
				return false;
			lock (sync) {
				if (pendingSize is { } size) {
					pendingSize = null;
					(width, height) = size;
					buffer = OnDesktopSizeChanged?.Invoke((int)width, (int)height) ?? buffer;
				}
			}
			new Span<byte>((void*)buffer, (int)(width * height * 4)).Fill(frame = (byte)(frame % 255 + 1));
			OnRegionUpdated?.Invoke(0, 0, (int)width, (int)height);
			return true;
		}

		/// <summary>
		/// The two scale factors are ignored, and only the size takes effect, on the next
		/// CheckEventHandles. FreeRDP's display control sends the whole monitor layout, scale
		/// factors included, to the server.
		/// </summary>
		public bool SendMonitorLayout(uint width, uint height, uint desktopScaleFactor, uint deviceScaleFactor)
		{
			if (!connected || !SupportDisplayControl)
				return false;
			lock (sync)
				pendingSize = (width, height);
			signal.Set();
			return true;
		}

		bool Record(string input)
		{
			lock (Input)
				Input.Add(input);
			return connected;
		}

		public void SendScanCode(int flags, uint scancode) => Record($"scancode {flags} {scancode}");

		public void SendUnicode(ushort code, bool down) => Record($"unicode {code} {(down ? "down" : "up")}");

		public void SendCursorEvent(int x, int y, int flags) => Record($"mouse {flags} {x} {y}");

		public bool SendFocusInEvent(short toggleStates) => Record($"focus {toggleStates}");

		public bool SendSynchronizeEvent(uint flags) => Record($"synchronize {flags}");

		/// <summary>The server takes the text and copies it back to the client.</summary>
		public void SendClipboard(string text)
		{
			Record($"clipboard {text}");
			if (!ClipboardSettings.EnableManagedClipboard)
				OnClipboardChanged?.Invoke(text);
			else if (OnBeforeClientCopy?.Invoke() == false || OnBeforeServerCopy?.Invoke() == false)
				OnClipboardOperationFailed?.Invoke(this, new ClipboardFailureEventArgs("copy", "refused"));
		}

		/// <summary>The server echoes the data on the same channel.</summary>
		public void VirtualChannelWrite(string channelName, string data, int size)
		{
			Record($"channel {channelName} {data}");
			if (!channels.Contains(channelName))
				return;
			var copy = Marshal.StringToHGlobalUni(data);
			try {
				OnChannelReceivedData?.Invoke(channelName, copy, (uint)size);
			} finally {
				Marshal.FreeHGlobal(copy);
			}
		}

		public void Disconnect()
		{
			if (connected) {
				OnFreeCursor?.Invoke(cursor);
				Marshal.FreeHGlobal(cursor);
			}
			connected = false;
			signal.Set();
		}

		public void Dispose()
		{
			Disconnect();
			signal.Dispose();
		}
	}
}
