using System;
using System.Collections.Concurrent;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The descriptors that one engine has made of the catalogue's kinds, by kind and sub type (case ignored).
    /// </summary>
    public class ConnectionEngineDescriptor
    {
        private readonly ConcurrentDictionary<(Type, Enum, string), object> descriptors = new ConcurrentDictionary<(Type, Enum, string), object>();

        public void AddSessionToolConnectionType(SessionToolConnectionType type, string subType, SessionToolConnectionTypeDescriptor descriptor) => Add(type, subType, descriptor);

        public SessionToolConnectionTypeDescriptor FindSessionToolConnectionType(SessionToolConnectionType type, string subType) => Find<SessionToolConnectionTypeDescriptor>(type, subType);

        private void Add<T>(Enum type, string subType, T descriptor)
        {
            descriptors[(typeof(T), type, (subType ?? string.Empty).ToUpperInvariant())] = descriptor;
        }

        private T Find<T>(Enum type, string subType) where T : class
        {
            return descriptors.TryGetValue((typeof(T), type, (subType ?? string.Empty).ToUpperInvariant()), out var descriptor) ? (T)descriptor : null;
        }
    }
}
