using System;
using System.Collections.Concurrent;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The app's services, registered once by their interface and resolved by it.
    /// </summary>
    public static class ServiceContainer
    {
        private static readonly ConcurrentDictionary<Type, object> services = new ConcurrentDictionary<Type, object>();

        public static void Register(Type serviceType, object service)
        {
            services[serviceType] = service;
        }

        public static T Resolve<T>()
        {
            return (T)services[typeof(T)];
        }
    }
}
