/*
 * Builds the application's service registry: each registration creates a service object and stores
 * it in ServiceContainer under an interface type, and a thread tool is then handed to
 * ThreadManager. Order matters in one place, where the terminal script registration resolves the
 * terminal service registered just before it, so the same object answers both interfaces. Every
 * other call builds its own new object. As a result, services that ServiceMediator also registers
 * under generic connection-type interfaces end up as separate instances.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The class has no state of its own, and all effects land in ServiceContainer and
    /// ThreadManager. Calling Initialize again repeats every Register call with fresh objects and
    /// registers a second ThreadTool.
    /// </summary>
    public static class ServiceInitializer
    {

        /// <summary>
        /// Registrations run top to bottom with no error handling. An exception from any
        /// constructor or Register call therefore stops the rest, leaving later interfaces
        /// unregistered and the thread tool not handed over.
        /// </summary>
        public static void Initialize()
        {
            // Each line pairs an interface type with a new concrete object, so callers resolve by
            // that interface rather than by the concrete class.
            ServiceContainer.Register(typeof(IApplicationService), new ApplicationService());
            ServiceContainer.Register(typeof(IWebBrowserService), new WebBrowserService());
            ServiceContainer.Register(typeof(IClipboardService), new ClipboardService());
            ServiceContainer.Register(typeof(IConnectionOverrideService), new ConnectionOverrideService());
            ServiceContainer.Register(typeof(IConnectionStringService), new ConnectionStringService());
            ServiceContainer.Register(typeof(IConnectionTypeService), new ConnectionTypeService());
            ServiceContainer.Register(typeof(IContactTypeService), new ContactTypeService());
            ServiceContainer.Register(typeof(ICountryService), new CountryService());
            ServiceContainer.Register(typeof(IDataEntryConnectionTypeService), new DataEntryConnectionTypeService());
            ServiceContainer.Register(typeof(IDataSourceTypeService), new DataSourceTypeService());
            ServiceContainer.Register(typeof(IDocumentTypeService), new DocumentTypeService());
            ServiceContainer.Register(typeof(IDomainService), new DomainService());
            ServiceContainer.Register(typeof(IFileService), new FileService());
            ServiceContainer.Register(typeof(IHtmlExportService), new HtmlExportService());
            ServiceContainer.Register(typeof(IImageService), new ImageService());
            ServiceContainer.Register(typeof(IImportExportService), new ImportExportService());
            ServiceContainer.Register(typeof(IInstallationPathService), new InstallationPathService());
            ServiceContainer.Register(typeof(ILastPassService), new LastPassService());
            ServiceContainer.Register(typeof(ILocalizationService), new LocalizationService());
            ServiceContainer.Register(typeof(ILockService), new LockService());
            ServiceContainer.Register(typeof(IOnePasswordService), new OnePasswordService());
            ServiceContainer.Register(typeof(IOptionService), new OptionService());
            ServiceContainer.Register(typeof(IPlayListService), new PlayListService());
            ServiceContainer.Register(typeof(IPrivateKeyService), new PrivateKeyService());
            ServiceContainer.Register(typeof(IRDPService), new RDPService());
            // RegistrationService is internal, so code outside the assembly can reach it only
            // through IRegistrationService as registered here.
            ServiceContainer.Register(typeof(IRegistrationService), new RegistrationService());
            ServiceContainer.Register(typeof(IReportService), new ReportService());
            ServiceContainer.Register(typeof(IRtfHelperService), new RtfHelperService());
            // The key is ISessionToolTypeService while the object is a
            // SessionToolConnectionTypeService; the names differ, but that class implements this
            // interface.
            ServiceContainer.Register(typeof(ISessionToolTypeService), new SessionToolConnectionTypeService());
            ServiceContainer.Register(typeof(IShortcutService), new ShortcutService());
            // SupportService is internal and compiled only when the NET symbol is defined, so this
            // line also needs that symbol to build.
            ServiceContainer.Register(typeof(ISupportService), new SupportService());
            ServiceContainer.Register(typeof(ISystemService), new SystemService());
            ServiceContainer.Register(typeof(ITemplateService), new TemplateService());
            ServiceContainer.Register(typeof(ITerminalService), new TerminalService());
            // Resolve has to find the TerminalService registered on the line above, so this line
            // must stay after it; moved earlier, it would resolve before that registration exists.
            // The result is one TerminalService object behind both ITerminalService and
            // ITerminalScriptService.
            ServiceContainer.Register(typeof(ITerminalScriptService), ServiceContainer.Resolve<ITerminalService>());
            ServiceContainer.Register(typeof(ITrackingService), new TrackingService());
            ServiceContainer.Register(typeof(IUpdateService), new UpdateService());
            ServiceContainer.Register(typeof(IVPNService), new VPNService());
            ServiceContainer.Register(typeof(IOpenedConnectionService), new OpenedConnectionService());
            ServiceContainer.Register(typeof(IDataSourceService), new DataSourceService());
            ServiceContainer.Register(typeof(IPrivateConnectionService), new PrivateConnectionService());
            ServiceContainer.Register(typeof(IQuickConnectService), new QuickConnectService());
            ServiceContainer.Register(typeof(IAddOnService), new AddOnService());
            ServiceContainer.Register(typeof(IAdvancedSearchService), new AdvancedSearchService());
            ServiceContainer.Register(typeof(IPMProService), new PMProService());
            ServiceContainer.Register(typeof(ITwoFactorService), new TwoFactorService());
            ServiceContainer.Register(typeof(ISendKeyService), new SendKeyService());
            ServiceContainer.Register(typeof(INetworkService), new NetworkService());
            ServiceContainer.Register(typeof(IPingService), new PingService());
            ServiceContainer.Register(typeof(ISecurityProviderService), new SecurityProviderService());
            ServiceContainer.Register(typeof(ITrayNotifierService), new TrayNotifierService());
            ServiceContainer.Register(typeof(IZohoVaultService), new ZohoVaultService());
            ServiceContainer.Register(typeof(IConnectionDefinitionService), new ConnectionDefinitionService());
            ServiceContainer.Register(typeof(INameIDService), new NameIDService());
            ServiceContainer.Register(typeof(IConsoleService), new ConsoleService());
            ServiceContainer.Register(typeof(ITeamPassService), new TeamPassService());
            ServiceContainer.Register(typeof(IErrorService), new ErrorService());
            ServiceContainer.Register(typeof(IKeywordsService), new KeywordsService());
            ServiceContainer.Register(typeof(ISyncTypeService), new SyncTypeService());
            ServiceContainer.Register(typeof(IGroupConnectionService), new GroupConnectionService());
            ServiceContainer.Register(typeof(ILocalLogService), new LocalLogService());
            ServiceContainer.Register(typeof(IUnsafeEncryptionService), new UnsafeEncryptionService());
            ServiceContainer.Register(typeof(ICertificateService), new CertificateService());
            ServiceContainer.Register(typeof(IPortService), new PortService());
            ServiceContainer.Register(typeof(ICyberArkAimService), new CyberArkAimService());
            ServiceContainer.Register(typeof(ICloudService), new CloudService());
            ServiceContainer.Register(typeof(ICookiesService), new CookiesService());
            ServiceContainer.Register(typeof(IProxyService), new ProxyService());
            ServiceContainer.Register(typeof(IMigrationConnectionService), new MigrationConnectionService());
            ServiceContainer.Register(typeof(ICustomImageService), new CustomImageService());
            ServiceContainer.Register(typeof(IConnectionStatusUIService), new ConnectionStatusUIService());
            ServiceContainer.Register(typeof(IEventService), new EventService());
            ServiceContainer.Register(typeof(IKeychainService), new KeychainService());
            // Unlike the other lines, the key is the concrete class BaseKeyboardSimulator, built
            // around a MacInputMessageDispatcher, so resolving it requires that class type and not
            // an interface.
            ServiceContainer.Register(typeof(BaseKeyboardSimulator), new BaseKeyboardSimulator(new MacInputMessageDispatcher()));
            
            // This is the last step and is not a container registration: a new ThreadTool is
            // handed to ThreadManager after all services above are registered.
            ThreadManager.RegisterTool(new ThreadTool());
        }
    }
}
