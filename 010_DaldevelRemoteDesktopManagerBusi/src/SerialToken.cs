using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The licence that the options keep: serial, the token issued for it, and the data source that holds it.
    /// </summary>
    public class SerialToken
    {
        public Guid DataSourceID { get; set; }

        public string Serial { get; set; }

        public string SerialJwt { get; set; }
    }
}
