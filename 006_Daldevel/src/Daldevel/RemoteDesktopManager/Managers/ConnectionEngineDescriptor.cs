/*
 * Keeps one engine's descriptors for session, data-entry, sync and session-tool kinds in one
 * concurrent dictionary, keyed by descriptor type, kind and upper-cased sub type. Every typed Add
 * and Find goes through the two private helpers at the end. Only session-kind descriptors are
 * built on demand: the catalogue's model is bound to this engine and then cached. Connectors are
 * read straight from the catalogue.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The descriptors that one engine has made of the catalogue's kinds, by kind and sub type (case ignored).
    /// </summary>
    public class ConnectionEngineDescriptor(ConnectionEngine engine)
    {
        /// <summary>
        /// The descriptor's CLR type is part of the key, so one kind value and sub type can hold
        /// one descriptor of each type, and Find can cast back safely to the type it asks for.
        /// </summary>
        private readonly ConcurrentDictionary<(Type, Enum, string), object> descriptors = new ConcurrentDictionary<(Type, Enum, string), object>();

        public void AddDataEntryConnectionType(DataEntryConnectionType type, string subType, DataEntryConnectionTypeDescriptor descriptor) => Add(type, subType, descriptor);

        public void AddSyncConnectionType(SyncConnectionType type, string subType, SyncTypeDescriptor descriptor) => Add(type, subType, descriptor);

        public DataEntryConnectionTypeDescriptor FindDataEntryConnectionType(DataEntryConnectionType type, string subType) => Find<DataEntryConnectionTypeDescriptor>(type, subType);

        public SyncTypeDescriptor FindSyncConnectionType(SyncConnectionType type, string subType) => Find<SyncTypeDescriptor>(type, subType);

        /// <summary>
        /// This lookup bypasses the cache and asks the catalogue each time.
        /// </summary>
        public ConnectionConnectorDescriptor FindConnectionConnector(ConnectionType type, string subType) => ConnectionTypeManager.GetConnectionConnectorDescriptorModel(type, subType);

        public ConnectionTypeDescriptor FindConnectionTypeDescriptor(Connection connection) => FindConnectionTypeDescriptor(connection.ConnectionType, connection.ConnectionSubType);

        /// <summary>
        /// The engine's copy of a session kind, made from the catalogue's the first time it is asked for.
        /// </summary>
        public ConnectionTypeDescriptor FindConnectionTypeDescriptor(ConnectionType type, string subType = null)
        {
            // The cache is tried first, so the catalogue model is bound to the engine once per
            // kind and sub type.
            var descriptor = Find<ConnectionTypeDescriptor>(type, subType);

            if (descriptor == null)
            {
                var model = ConnectionTypeManager.GetConnectionTypeDescriptorModel(type, subType);

                // When there is no model, nothing is cached, so a later call asks the catalogue
                // again.
                if (model == null)
                {
                    return null;
                }

                descriptor = ConnectionTypeManager.ApplyEngine(engine, model);
                // Two callers that both miss may each build a descriptor; the indexer keeps the
                // last one stored, and each caller returns its own.
                Add(type, subType, descriptor);
            }

            return descriptor;
        }

        public ConnectionTypeDescriptor[] GetConnectionDescriptors()
        {
            // Walking the catalogue fills the cache for every kind it lists, as a side effect.
            return ConnectionTypeManager.Descriptors.Select(d => FindConnectionTypeDescriptor(d.ConnectionType, d.SubType)).ToArray();
        }

        public void AddSessionToolConnectionType(SessionToolConnectionType type, string subType, SessionToolConnectionTypeDescriptor descriptor) => Add(type, subType, descriptor);

        public SessionToolConnectionTypeDescriptor FindSessionToolConnectionType(SessionToolConnectionType type, string subType) => Find<SessionToolConnectionTypeDescriptor>(type, subType);

        private void Add<T>(Enum type, string subType, T descriptor)
        {
            // A null and an empty sub type share a key, as do "ssh" and "SSH". Adding under an
            // existing key replaces the earlier descriptor.
            descriptors[(typeof(T), type, (subType ?? string.Empty).ToUpperInvariant())] = descriptor;
        }

        private T Find<T>(Enum type, string subType) where T : class
        {
            // A missing key gives null rather than throwing.
            return descriptors.TryGetValue((typeof(T), type, (subType ?? string.Empty).ToUpperInvariant()), out var descriptor) ? (T)descriptor : null;
        }
    }
}
