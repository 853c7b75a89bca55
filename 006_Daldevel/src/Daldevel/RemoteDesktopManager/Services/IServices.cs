/*
 * Declares the app's service contracts, most of them without members and so only types, such as
 * keys for ServiceContainer. The others fall into a few groups: a factory for file watchers, a
 * family of descriptor services built on IBaseConnectionTypeService, a support check for a
 * descriptor, an HTML exporter, the application lock and a status step for an entry.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IFileService
    {
        /// <summary>
        /// Hands out a new watcher behind an interface, so callers don't depend on
        /// System.IO.FileSystemWatcher itself.
        /// </summary>
        IFileSystemWatcher CreateFileSystemWatcher();
    }

    /// <summary>
    /// Uses System.IO's FileSystemEventHandler and NotifyFilters, so handlers and filter flags
    /// written for FileSystemWatcher fit it, while Latency has no counterpart there.
    /// </summary>
    public interface IFileSystemWatcher
    {
        event FileSystemEventHandler Changed;

        bool EnableRaisingEvents { get; set; }

        string Filter { get; set; }

        TimeSpan Latency { get; set; }

        NotifyFilters NotifyFilter { get; set; }

        string Path { get; set; }
    }

    public interface ILocalizationService
    {
    }

    public interface ILocalLogService
    {
    }

    public interface IOptionService
    {
    }

    public interface IProxyService
    {
    }

    public interface IConnectionTypeService
    {
    }

    public interface IDataEntryConnectionTypeService
    {
    }

    public interface ITerminalScriptService
    {
    }

    public interface ITerminalService
    {
    }

    public interface IBaseConnectionTypeService
    {
        /// <summary>
        /// Gives the descriptors in their base form, for code that handles these services without
        /// knowing the descriptor type.
        /// </summary>
        IConnectionTypeDescriptor[] Descriptors { get; }
    }

    public interface IBaseConnectionTypeService<TConnectionType, TDescriptor> : IBaseConnectionTypeService
    {
        /// <summary>
        /// Hides the base Descriptors with a typed array, so an implementing class must supply
        /// both, one of them by explicit interface implementation, because the two differ only in
        /// type.
        /// </summary>
        new TDescriptor[] Descriptors { get; }
    }

    /// <summary>
    /// Has its own Descriptors without deriving from IBaseConnectionTypeService, so it can't be
    /// passed where that interface is expected.
    /// </summary>
    public interface IContactTypeService
    {
        ContactTypeDescriptor[] Descriptors { get; }
    }

    public interface ISyncTypeService
    {
        SyncTypeDescriptor[] Descriptors { get; }
    }

    public interface IDataSourceTypeService
    {
    }

    public interface IInstallationPathService
    {
    }

    /// <summary>
    /// Adds nothing, so its Descriptors are the base's untyped IConnectionTypeDescriptor[].
    /// </summary>
    public interface IVPNService : IBaseConnectionTypeService
    {
    }

    public interface IAddOnService
    {
    }

    public interface ISupportService
    {
        bool IsSupported(IConnectionTypeDescriptor descriptor);
    }

    /// <summary>
    /// Closes the generic base, so Descriptors here are SessionToolConnectionTypeDescriptor[].
    /// </summary>
    public interface ISessionToolTypeService : IBaseConnectionTypeService<SessionToolConnectionType, SessionToolConnectionTypeDescriptor>
    {
    }

    public interface IConnectionStringService
    {
    }

    public interface IDocumentTypeService : IBaseConnectionTypeService<DocumentConnectionType, DocumentTypeDescriptor>
    {
    }

    public interface IConnectionOverrideService
    {
    }

    public interface IKeychainService
    {
    }

    public interface IUnsafeEncryptionService
    {
    }

    public interface IRegistrationService
    {
    }

    public interface ITwoFactorService
    {
    }

    public interface ILastPassService
    {
    }

    public interface IZohoVaultService
    {
    }

    public interface ITeamPassService
    {
    }

    public interface IPMProService
    {
    }

    public interface ICyberArkAimService
    {
    }

    public interface IPrivateKeyService
    {
    }

    public interface ISecurityProviderService
    {
    }

    public interface IRtfHelperService
    {
    }

    public interface IImportExportService
    {
    }

    public interface IHtmlExportService
    {
        string Export(ConnectionEngine engine, System.Collections.Generic.List<Connection> connections, string title, HtmlExportParameters parameters);
    }

    public interface IReportService
    {
    }

    public interface IRDPService
    {
    }

    public interface IWebBrowserService
    {
    }

    public interface ICookiesService
    {
    }

    public interface IImageService
    {
    }

    public interface ICustomImageService
    {
    }

    public interface ITemplateService
    {
    }

    public interface IQuickConnectService
    {
    }

    public interface IPlayListService
    {
    }

    /// <summary>
    /// LockService answers IsLocked from LockManager, and its EnsureLockedIfNeeded locks only when
    /// LockManager.CanLockApplication is true.
    /// </summary>
    public interface ILockService
    {
        bool IsLocked { get; }

        void EnsureLockedIfNeeded();
    }

    public interface IClipboardService
    {
    }

    public interface IOnePasswordService
    {
    }

    public interface IOpenedConnectionService
    {
    }

    public interface INetworkService
    {
    }

    public interface IConnectionDefinitionService
    {
    }

    public interface INameIDService
    {
    }

    public interface ICertificateService
    {
    }

    public interface ICloudService
    {
    }

    public interface IMigrationConnectionService
    {
    }

    public interface IConnectionStatusUIService
    {
        /// <summary>
        /// The default of true applies only to calls made through this interface type, because C#
        /// takes default values from the type that a call is written against.
        /// </summary>
        bool ProcessStatus(ConnectionEngine engine, Connection connection, bool automaticCheckOutPossible = true);
    }
}
