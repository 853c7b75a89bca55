/*
 * Defines the shared base for services that describe one group of connection kinds by an array of
 * descriptors, and that read or write an entry's host, port, domain, user name and password
 * through a ConnectionEngine. Subclasses must supply the descriptors, service name, descriptor
 * lookup and the host and credential getters. The remaining members fall back to defaults: no
 * port, no credential prompt, an empty type name, host variants that reuse GetHost or
 * GetHostWithPort, and setters that change nothing.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// A service over one catalogue of entry kinds, that reads the host and credentials of its entries.
    /// </summary>
    public abstract class BaseConnectionTypeService<TConnectionType, TDescriptor> : IBaseConnectionTypeService<TConnectionType, TDescriptor>
        where TDescriptor : class, IConnectionTypeDescriptor
    {
        public abstract IConnectionTypeDescriptor[] Descriptors { get; }

        public abstract string ServiceName { get; }

        /// <summary>
        /// The array is cast, not copied. It must have been created as TDescriptor[], or as an
        /// array of a type derived from it, or reading through the interface throws
        /// InvalidCastException. An array built as IConnectionTypeDescriptor[] fails even if every
        /// element is a TDescriptor. A null array casts to null.
        /// </summary>
        TDescriptor[] IBaseConnectionTypeService<TConnectionType, TDescriptor>.Descriptors => (TDescriptor[])Descriptors;

        public abstract TDescriptor Find(ConnectionEngine engine, TConnectionType connectionType, string connectionSubType);

        public abstract string GetHost(ConnectionEngine engine, Connection connection, bool resolve = false);

        public abstract string GetHostDomain(ConnectionEngine engine, Connection connection, bool resolving = true);

        public abstract string GetHostPassword(ConnectionEngine engine, Connection connection, CredentialResolveMode resolving = CredentialResolveMode.Default);

        /// <summary>
        /// The port of an entry; the kinds without port have none (0).
        /// </summary>
        public virtual int GetHostPort(ConnectionEngine engine, Connection connection) => 0;

        public abstract string GetHostUserName(ConnectionEngine engine, Connection connection, bool resolving = true);

        public abstract string GetHostWithPort(ConnectionEngine engine, Connection connection);

        /// <summary>
        /// Calls GetHost with resolve left false, so the extended host is the unresolved host
        /// unless a subclass overrides this.
        /// </summary>
        public virtual string GetHostExtended(ConnectionEngine engine, Connection connection) => GetHost(engine, connection);

        /// <summary>
        /// Unless overridden, the full host is the same text as GetHostWithPort.
        /// </summary>
        public virtual string GetHostFull(ConnectionEngine engine, Connection connection) => GetHostWithPort(engine, connection);

        public virtual bool GetHostHasPromptForCredentials(ConnectionEngine engine, Connection connection) => false;

        public virtual string GetTypeName(ConnectionEngine engine, Connection connection) => string.Empty;

        /// <summary>
        /// The kinds whose host and credentials are read only keep them as they are.
        /// </summary>
        public virtual void SetHost(ConnectionEngine engine, Connection connection, string host)
        {
        }

        public virtual void SetHostDomain(ConnectionEngine engine, Connection connection, string domain)
        {
        }

        public virtual void SetHostFull(ConnectionEngine engine, Connection connection, string host)
        {
        }

        /// <summary>
        /// Both password setters return false by default and leave the entry unchanged.
        /// </summary>
        public virtual bool SetHostPassword(ConnectionEngine engine, Connection connection, string password) => false;

        public virtual bool SetHostPassword(ConnectionEngine engine, Connection connection, System.Security.SecureString password) => false;

        public virtual void SetHostPort(ConnectionEngine engine, Connection connection, int port)
        {
        }

        public virtual void SetHostUserName(ConnectionEngine engine, Connection connection, string userName)
        {
        }

        public virtual void SetHostWithPort(ConnectionEngine engine, Connection connection, string host)
        {
        }
    }
}
