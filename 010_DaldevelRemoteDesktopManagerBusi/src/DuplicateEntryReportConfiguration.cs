using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class DuplicateEntryReportConfiguration
    {
        /// <summary>
        /// Nothing differs from the defaults, so nothing is saved.
        /// </summary>
        [XmlIgnore]
        public bool IsEmpty => true;
    }
}
