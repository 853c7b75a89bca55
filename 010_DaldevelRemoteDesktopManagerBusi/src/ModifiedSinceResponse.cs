using System;
using System.Net;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A file read from the web if it changed since a time: the answer's status, and the bytes and time when it changed.
    /// </summary>
    public class ModifiedSinceResponse
    {
        public byte[] ByteArray { get; set; }

        public DateTime LastModified { get; set; }

        public HttpStatusCode StatusCode { get; set; }
    }
}
