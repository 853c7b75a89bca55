using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The outcome of a batch action on one entry, with what it reported.
    /// </summary>
    public class BatchActionResult
    {
        public Guid ConnectionId { get; set; }

        public string Message { get; set; }

        public BatchActionResultStatus Status { get; set; }
    }
}
