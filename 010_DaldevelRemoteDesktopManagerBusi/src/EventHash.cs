using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The events of an entry that the user agreed to run, by their hash: a change asks again.
    /// </summary>
    public class EventHash
    {
        public Guid ConnectionGuid { get; set; }

        public string Hash { get; set; }
    }
}
