/*
 * Base class for the clients held on Application's client stack. Each client exposes an ID and a
 * descriptor and announces its start through Started.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Services
{
    public abstract class BaseClient : IDisposable
    {
        private bool isStarted;

        public event Action<BaseClient> Started;

        public abstract ApplicationDescriptor ApplicationDescriptor { get; }

        public abstract string ClientID { get; }

        public bool IsStarted => isStarted;

        protected static string[] Args { get; set; }

        public virtual void Dispose()
        {
        }

        protected void OnStarted()
        {
            // Set before Started fires, so handlers see IsStarted as true. ClientStarted replays
            // check this flag.
            isStarted = true;
            Started?.Invoke(this);
        }
    }
}
