// Choices that the options hold (values named as the options read them).
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Enums here without explicit values number their members from 0 in declaration order, so an
    /// option never given a value holds the first member, and the many single-member enums hold
    /// that member unless a number outside the enum is cast in; inserting a member ahead of others
    /// renumbers them and changes any value kept as a number.
    /// </summary>
    public enum AmazonRegionEndpoint
    {
        USEast1
    }

    public enum ApplicationIntegrationMode
    {
        Master
    }

    /// <summary>
    /// Stable is 0, so CheckForUpdateType reads Stable until it is set.
    /// </summary>
    public enum AutoUpdateType
    {
        Stable,
        BetaChannel
    }

    public enum CertificateKeySize
    {
        Size4096
    }

    public enum CloseAllConnectionAction
    {
        DisconnectAll
    }

    /// <summary>
    /// Lists System, Dark and Light in the same order as MacUITheme, so both give the values 0, 1
    /// and 2 to the same themes and a cast between them by number keeps the theme.
    /// </summary>
    public enum CommonUITheme
    {
        System,
        Dark,
        Light
    }

    /// <summary>
    /// Undefined is 1, not 0, so a category that was never set reads as Sessions.
    /// </summary>
    public enum ConnectionCategory
    {
        Sessions,
        Undefined,
        RemoteAccess
    }

    public enum ConnectionDetailMode
    {
        FixedHeight
    }

    /// <summary>
    /// An option of this type left unset, such as RDPDisplayMode, reads as External.
    /// </summary>
    public enum ConnectionDisplayMode
    {
        External,
        Internal,
        InformationIconAndTab,
        InformationTabWithoutIcon,
        Embedded,
        Popup
    }

    public enum ConnectionLogGridDateKind
    {
        Local,
        Server
    }

    public enum CredentialCopyOptionMode
    {
        CopyUsernameThenCopyPassword
    }

    public enum CyberArkFavoritesMode
    {
        Favorites
    }

    public enum DataSourceLocation
    {
        Dashboard,
        Display
    }

    public enum DateFilter
    {
        LastDay,
        LastMonth
    }

    /// <summary>
    /// Default shares the value 0 with Unset, so both names test equal and a field never set, such
    /// as ForceLocalhostWithDynamicPort, is Unset; Auto is 3.
    /// </summary>
    public enum DefaultBoolean
    {
        Unset,
        True,
        False,
        Auto,
        Default = Unset
    }

    /// <summary>
    /// Ask is the zero value, so an unset action asks rather than reading as Default (2), DoNothing
    /// (19) or None (23); Credential and Credentials are two distinct members.
    /// </summary>
    public enum DefaultEntryAction
    {
        Ask,
        View,
        Default,
        OpenEmail,
        OpenContact,
        OpenPassword,
        RunMacro,
        CreateMacroTool,
        EditMacro,
        EditConnectionInformation,
        ExternalTool,
        Properties,
        Credentials,
        Launch,
        Copy,
        CopyAll,
        CopyPassword,
        CopyWebUrl,
        Credential,
        DoNothing,
        HistoryDialog,
        HostConsole,
        LogChangedDate,
        None,
        ViewEmbedded,
        ViewInPreview,
        ViewWebBrowser,
        ViewWebBrowserPopup,
        Edit,
        Connect,
        RunSynchronizer,
        CreateEntry
    }

    public enum DisconnectAction
    {
        AlwaysAsk
    }

    public enum DisplayMonitor
    {
        /// <summary>
        /// Primary is 0, the value that RDPDisplayMonitor holds until it is set.
        /// </summary>
        Primary,
        UsedForConnection
    }

    public enum DoubleClickOnTabAction
    {
        None
    }

    public enum DuoCapability
    {
        Auto
    }

    public enum EventMessagePromptMode
    {
        Table,
        UsingOptionSetting,
        Popup,
        Input
    }

    public enum FreeRDPCodecLevel
    {
        Default
    }

    public enum FreeRDPGatewayTransport
    {
        Auto
    }

    public enum FtpApplication
    {
        Default
    }

    public enum GroupDashboardDisplayMode
    {
        Smooth
    }

    public enum HostValue
    {
        Default
    }

    public enum IntelAMTAuthMethodType
    {
        DigestAuthentication
    }

    public enum IntelAMTKVMRedirectionType
    {
        SOL
    }

    public enum IntelAMTWebSecurityType
    {
        Web,
        Tls
    }

    public enum JumpDisplayClue
    {
        RowBelowTitle
    }

    public enum KeyboardType
    {
        BuiltIn
    }

    public enum MacUITheme
    {
        System,
        Dark,
        Light
    }

    public enum MainWindowCloseButtonBehavior
    {
        Quit
    }

    public enum NavigationToggleLocation
    {
        Session
    }

    public enum OfflineSecurity
    {
        Default
    }

    /// <summary>
    /// OpenEmbedded is the zero value, while Default is 1, None 23 and Normal 24, so a mode that
    /// was never set reads as OpenEmbedded.
    /// </summary>
    public enum OpenConnectionMode
    {
        OpenEmbedded,
        Default,
        OpenEmail,
        OpenNewWindow,
        ShowPassword,
        Run,
        CreateMacroTool,
        EditMacro,
        ConnectionProperties,
        EditProperties,
        EditConnection,
        Launch,
        Reload,
        ConnectEmbeddedWebBrowser,
        ConnectToBootstrap,
        ConnectToLogsHistory,
        ConnectWebBrowser,
        ConsoleAlt,
        CopyPassword,
        CopyUserName,
        CopyWebUrl,
        Credential,
        HistoryDialog,
        None,
        Normal,
        Edit,
        StartSynchronizer,
        CreateEntry,
        ForceNewConnection
    }

    public enum PasswordManagerProFilterMode
    {
        Auto
    }

    /// <summary>
    /// ICMP is 0, so PingConnectionMethod reads ICMP until it is set; CustomPort is 1 and
    /// HTTPRequest 2.
    /// </summary>
    public enum PingConnectionMethod
    {
        ICMP,

        CustomPort,

        HTTPRequest
    }

    public enum PingConnectionMode
    {
        Single
    }

    public enum PowerShellExecutionMode
    {
        Desktop
    }

    public enum PuttyApplication
    {
        Internal
    }

    public enum QuickFindAction
    {
        None
    }

    public enum RDPAudioQualityMode
    {
        Dynamic
    }

    public enum RDPClientSpec
    {
        Automatic,
        ThinClientMode,
        SmallCacheMode
    }

    public enum RDPLogOffMethod
    {
        LogOff
    }

    public enum RDPScreenSizingMode
    {
        AlwaysOpenOnPrimaryMonitor
    }

    public enum RDPVersion
    {
        Auto
    }

    public enum ReconnectMode
    {
        ReconnectIfDisconnected
    }

    public enum RemoteEventLog
    {
        ApplicationLog
    }

    public enum RemoteEventType
    {
        Error
    }

    public enum RenderingEngine
    {
        NativeViews
    }

    public enum RepositoryLocation
    {
        MainWindow
    }

    public enum RibbonTabType
    {
        Home
    }

    public enum ScreenSize
    {
        UseSessionSize
    }

    public enum SearchFieldLocation
    {
        None
    }

    public enum SessionRecordingVisualIndicatorMode
    {
        None
    }

    public enum ShortcutOverlayMode
    {
        Disabled
    }

    /// <summary>
    /// Minimized comes first, so a start state that was never set is Minimized, not Normal.
    /// </summary>
    public enum StartupFormState
    {
        Minimized,
        Normal
    }

    public enum StartupOnlineState
    {
        Online
    }

    public enum TeamViewerManagerDatabaseType
    {
        Sql
    }

    /// <summary>
    /// TriStateTrue is 0 and TriStateUseGrayed 1, so KeePassFileChecking reads TriStateTrue until
    /// it is set.
    /// </summary>
    public enum TriStateBoolean
    {
        TriStateTrue,
        TriStateUseGrayed
    }

    public enum UIElementVisibility
    {
        Visible
    }

    public enum VNCSelectDisplayMode
    {
        AlwaysAsk
    }

    public enum VNCType
    {
        VEVNC
    }

    public enum VPNReconnectMode
    {
        Yes
    }

    public enum VideoRecorderCaptureMethod
    {
        DirectX10
    }

    public enum VideoRecorderFrameSize
    {
        Auto
    }

    public enum VideoRecorderSource
    {
        Native
    }

    public enum WaitProgressMode
    {
        WindowsPropertySheetAnimation,
        Cancellable,
        MarqueeProgressBar,
        Percentage
    }

    /// <summary>
    /// Internal is 0 and Default 1, so an unset browser choice such as DefaultLogMeInApplication
    /// reads as Internal.
    /// </summary>
    public enum WebBrowserApplication
    {
        Internal,
        Default,
        Safari,
        Firefox,
        Chrome,
        Opera
    }

    /// <summary>
    /// None is 0 and Default 2, so a mode that was never set means None.
    /// </summary>
    public enum WebBrowserExtensionMode
    {
        None,
        Webview2,
        Default,
        FillCredential,
        WebView,
        DoNotUseExtension
    }

    public enum ClipboardCopyMethod
    {
        Native
    }

    public enum LogConnectionType
    {
        FreeRdpUI
    }

    public enum KeePassNameFilteringMode
    {
        Contains
    }

    public enum ItemTypeEnum
    {
        Connection
    }

    /// <summary>
    /// Default is 0, so a proxy type that was never set is Default.
    /// </summary>
    public enum ProxySettingType
    {
        Default,
        System,
        Custom,
        Direct
    }

    /// <summary>
    /// Flags lets the two bits combine: 3 holds both FileSerialization and FileXmlFormat and prints
    /// as the two names joined by a comma, while Undefined (0) means neither; test one bit with a
    /// mask or HasFlag rather than with equality.
    /// </summary>
    [Flags]
    public enum SerializationMode
    {
        Undefined = 0,
        FileSerialization = 1,
        FileXmlFormat = 2
    }

    public enum AzureBastionVPNMode
    {
        Auto
    }

    public enum DuplicateEntrySuffixMethod
    {
        AppendAtEnd
    }

    public enum LocalLogRecordType
    {
        Active
    }
}
