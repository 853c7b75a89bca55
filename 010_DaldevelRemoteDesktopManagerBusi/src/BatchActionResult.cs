using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How a batch action went on one entry.
    /// </summary>
    public class BatchActionResult
    {
        public Guid ConnectionId { get; set; }

        public string Message { get; set; }

        public BatchActionResultStatus Status { get; set; }
    }
}
